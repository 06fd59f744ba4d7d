/// Defines the likelihood that an icon will give a certain reaction.
/// In Turtle the word turtle follows the color ex. BlueReactionHappy.
/// All enums in this Should fit with the reaction chart in powerpoint.
/// Should not be used for power cells'
[System.Serializable]
public enum TurtleReaction
{
    /// <summary>
    /// Default is 0, so an unset field or default(TurtleReaction) reads as Default.
    /// </summary>
    Default,
    Happy,
    Silly,
    Confused,
    Battle,
}

[System.Serializable]
public enum TurtleReactionType
{
    Cameo,
    Portrait
}
