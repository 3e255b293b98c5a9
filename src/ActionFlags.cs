/// <summary>
/// Camera action views of a level: the player's own view, the queue at a stop, and the bus door
/// while people get in or out.
/// </summary>
public enum ActionFlags
{
    None,
    StandInLine,
    GetInOrGetOut
}
