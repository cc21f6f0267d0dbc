namespace SG
{
	// カウントを倍にする時の挙動
	public enum PoolInflationType
	{
		/// <summary>
		/// Grows the pool by a fixed step each time.
		/// </summary>
		INCREMENT, // linear
		/// <summary>
		/// Doubles the pool size each time.
		/// </summary>
		DOUBLE, // exponential
	}
}
