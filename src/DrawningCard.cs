using UnityEngine;

public class DrawningCard : MonoBehaviour
{
    public static DrawningCard instance;

    // Number of card types, one per feature id 0..43.
    public static int lenghtTypeCard = 44;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SignCard();
    }

    /// <summary>
    /// Sets the upgrade badges for every feature holding a card for its level.
    /// </summary>
    public void SignCard()
    {
        ImprovementPlayer.instance.GetImprovemetCard(lenghtTypeCard);
    }
}
