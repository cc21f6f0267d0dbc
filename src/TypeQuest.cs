/// <summary>
/// Holds only the nested Type enum, so its values are written TypeQuest.Type.HackingDoor.
/// </summary>
public class TypeQuest
{
    public enum Type { HackingDoor, DroneHackingDoor }
}
