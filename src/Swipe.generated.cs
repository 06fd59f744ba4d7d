using System;

/// Enum for the main swipe type of an act.
/// standard: Normal swipe with no special logic tied to it. Gone after one time. Half height, Half width.
/// juggle: A passive, TimedHazard swipe. As long as the icon stays unhitten, the player gets courage. Slower than a standard swipe.
/// smokeBomb: A hazard that is sent across the screen. If the player gets hit before it hits the helicpoter, 
/// the helicopter speeds up, the player gets courage, and the player can get non-standard hazards.
/// powerup: The player gets powerup points.
/// special: The player will swipe in two, with a specific timing area, fail to swipe in 4, to complete the act. Similar to juggles.
/// incomingHazard: This hazard will explode on the player whether it hits the helicpoter first or not
/// boss: A giant dimensional beast that will drain the players power life bar
/// powercell: Collecting this will fill a power level by 3 and reset levels to level 0. Visually, this looks similar to powerups but is much more valuable (and rare).
/// kraangOrb: Colllecting this powerup triggers a challenge to squish as many regular hazards (not bosses, not powerups) as possible in a section.
public enum SwipeType {
    /// <summary>
    /// Values are implicit ints from 0; inserting or reordering members changes the meaning of any
    /// stored or serialized value.
    /// </summary>
    Standard,
    Juggle,
    SmokeBomb,
    Powerup,
    Special,
    IncomingHazard,
    Boss,
    PowerCell,
    KraangOrb,
    /// <summary>
    /// Added last, so the existing members keep their numbers.
    /// </summary>
    TutorialJuggleFootbot
}
