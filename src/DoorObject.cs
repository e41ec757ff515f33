/// <summary>
/// Exactly one of the bools is set: the door that the player uses.
/// </summary>
[System.Serializable]
public class DoorObject
{
    public bool doorToHallwayFromClassroom;
    public bool hallwayToClassroomDoor;
    public bool hallwayToOfficeDoor;
    public bool doorToHallwayFromOffice;
}
