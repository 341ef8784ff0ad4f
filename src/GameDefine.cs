/// <summary>
/// The game modes; each has its own level files and star list.
/// </summary>
public enum Mode
{
    None,
    Easy,
    Medium,
    Hard
}

/// <summary>
/// Line colours; a level's lines take them in order, from Red.
/// </summary>
public enum ColorType
{
    None,
    Red,
    Green,
    Blue,
    Yellow,
    Orange,
    Purple,
    Cyan,
    Magenta
}

public enum DotType
{
    None,
    Head,
    Line
}

/// <summary>
/// Up is towards row 0, Left towards column 0.
/// </summary>
public enum LineDirection
{
    None,
    Up,
    Down,
    Left,
    Right
}

public enum HeadStatus
{
    None,
    Stay,
    Lining,
    Connect
}

public enum DotStatus
{
    None,
    Connect
}

public delegate void Callback();
