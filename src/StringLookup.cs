/*
 * Fixed two-way table between integer ids and names. The static constructor fills _stringIDs with
 * 97 entries, ids 0 to 96, and then builds the reverse _names map from it. GetID and GetName are
 * plain dictionary reads that return -1 or null for unknown input, and they match names exactly,
 * case included.
 */
using UnityEngine;
using System.Collections.Generic;

public static class StringLookup
{
	/// <summary>
	/// Each id may appear only once, or Add throws during static construction and every later use
	/// of the class throws TypeInitializationException.
	/// </summary>
	private static Dictionary<int, string> _stringIDs;
    /// <summary>
    /// Reverse of _stringIDs, built at the end of the constructor; names must be unique for the
    /// same reason.
    /// </summary>
    private static Dictionary<string, int> _names;

	static StringLookup()
	{
		_stringIDs = new Dictionary<int, string>();
        _names = new Dictionary<string, int>();

        // Numbers act as identities: renumbering or reusing one changes which name any stored
        // integer maps back to, so new names belong at the end. Ids 0-15 hold the numbered level
        // names; for example, "Level1-4" is 3.
        _stringIDs.Add(  0,"Level1-1"               );
        _stringIDs.Add(  1,"Level1-2"               );
        _stringIDs.Add(  2,"Level1-3"               );
        _stringIDs.Add(  3,"Level1-4"               );
        _stringIDs.Add(  4,"Level1-5"               );
        _stringIDs.Add(  5,"Level1-6"               );
        _stringIDs.Add(  6,"Level2-1"               );
        _stringIDs.Add(  7,"Level2-2"               );
        _stringIDs.Add(  8,"Level2-3"               );
        _stringIDs.Add(  9,"Level2-4"               );
        _stringIDs.Add( 10,"Level2-5"               );
        _stringIDs.Add( 11,"Level3-1"               );
        _stringIDs.Add( 12,"Level3-2"               );
        _stringIDs.Add( 13,"Level3-3"               );
        _stringIDs.Add( 14,"Level3-4"               );
        _stringIDs.Add( 15,"Level3-5"               );

        // Ids 16-19 are the four Dojo names.
        _stringIDs.Add( 16,"DojoSliceAThon"         );
        _stringIDs.Add( 17,"DojoPipe"               );
        _stringIDs.Add( 18,"DojoPizza"              );
        _stringIDs.Add( 19,"DojoHack"               );

        // Ids 20-27 are the eight names ending in Powerup.
        _stringIDs.Add( 20,"aprilPowerup"           );
        _stringIDs.Add( 21,"broPowerup"             );
        _stringIDs.Add( 22,"caseyJonesPowerup"      );
        _stringIDs.Add( 23,"donniePowerup"          );
        _stringIDs.Add( 24,"leoPowerup"             );
        _stringIDs.Add( 25,"mikePowerup"            );
        _stringIDs.Add( 26,"raphPowerup"            );
        _stringIDs.Add( 27,"splinterPowerup"        );

        // Ids 28-57 are a block of thirty camel-case names, such as "splashOrange" at 31.
        _stringIDs.Add( 28,"painInFoot"             );
        _stringIDs.Add( 29,"smellsLikeHome"         );
        _stringIDs.Add( 30,"mutantDetector"         );
        _stringIDs.Add( 31,"splashOrange"           );
        _stringIDs.Add( 32,"scoreStudent"           );
        _stringIDs.Add( 33,"halfShellHeroes"        );
        _stringIDs.Add( 34,"scoreMaster"            );
        _stringIDs.Add( 35,"tigerTamer"             );
        _stringIDs.Add( 36,"shreddedCheese"         );
        _stringIDs.Add( 37,"citySaviors"            );
        _stringIDs.Add( 38,"saiRadical"             );
        _stringIDs.Add( 39,"swordAcious"            );
        _stringIDs.Add( 40,"skateSmash"             );
        _stringIDs.Add( 41,"boBounce"               );
        _stringIDs.Add( 42,"slowBreeze"             );
        _stringIDs.Add( 43,"thanksSensei"           );
        _stringIDs.Add( 44,"totallyTeamwork"        );
        _stringIDs.Add( 45,"enemyEvilness"          );
        _stringIDs.Add( 46,"mousersTrap"            );
        _stringIDs.Add( 47,"greenBelt"              );
        _stringIDs.Add( 48,"thePlumber"             );
        _stringIDs.Add( 49,"pizzaDelivery"          );
        _stringIDs.Add( 50,"heavyHacker"            );
        _stringIDs.Add( 51,"comboCrusher"           );
        _stringIDs.Add( 52,"nonstopSlicer"          );
        _stringIDs.Add( 53,"kraangKicker"           );
        _stringIDs.Add( 54,"fullShellHeroes"        );
        _stringIDs.Add( 55,"teamworkForWin"         );
        _stringIDs.Add( 56,"balloonBurster"         );
        _stringIDs.Add( 57,"shakeupSplash"          );

		// "Standard" and "Powerup" are the same strings that SplashOfOrangeTest compares against
		// DestructRecord.destructType.
		_stringIDs.Add( 58, "Standard" );
        _stringIDs.Add( 59, "Powerup" );

		// Ids 60-87 are item names, including "waterBalloonOrange" at 84, which is the id
		// SplashOfOrangeTest allows.
		_stringIDs.Add( 60, "crate" );
		_stringIDs.Add( 61, "footbot" );
		_stringIDs.Add( 62, "kraangDroid" );
		_stringIDs.Add( 63, "kraangOrb" );
        _stringIDs.Add( 64, "kraang" );
        _stringIDs.Add( 65, "krangPrimeCrate" );
		_stringIDs.Add( 66, "mouser" );
		_stringIDs.Add( 67, "mutagen" );
		_stringIDs.Add( 68, "pipeMouser" );
		_stringIDs.Add( 69, "pizzaShake" );
		_stringIDs.Add( 70, "powerCell" );

        _stringIDs.Add(71, "bomb");
        _stringIDs.Add(72, "waterBalloon");
        _stringIDs.Add(73, "iceCreamKitty");
        _stringIDs.Add(74, "cheese");
        _stringIDs.Add(75, "mushroom");
        _stringIDs.Add(76, "onion");
        _stringIDs.Add(77, "pepperoni");
        _stringIDs.Add(78, "giantWaterBalloon");
        _stringIDs.Add(79, "shuriken");
        _stringIDs.Add(80, "sprayCheese");
		_stringIDs.Add(81, "net");
		_stringIDs.Add(82, "giantPizzaShake");
		_stringIDs.Add(83, "hackingSaucer");
		_stringIDs.Add(84, "waterBalloonOrange");

		_stringIDs.Add(85, "bebop");
		_stringIDs.Add(86, "rocksteady");
		_stringIDs.Add(87, "parachuteFootbot");

		// Ids 88-94 are scene names.
		_stringIDs.Add(88, "StashScene");
		_stringIDs.Add(89, "ModeSelectScene");
		_stringIDs.Add(90, "DojoSelectScene");
		_stringIDs.Add(91, "ProfileSelectScene");
		_stringIDs.Add(92, "ResultsScene_Story");
		_stringIDs.Add(93, "ResultsScene_Dojo");
		_stringIDs.Add(94, "LevelSelectScene");

        // Ids 95 and 96 come after the scene block; only the number matters, not the grouping.
        _stringIDs.Add(95, "ForceSwiped");
        _stringIDs.Add(96, "footbotDojo");

        // Runs after every entry has been added, so _names covers all ids; Add throws
        // ArgumentException here if two ids share a name.
        foreach (KeyValuePair<int,string> p in _stringIDs)
        {
            _names.Add(p.Value, p.Key);
        }
	}

	// returns -1 when not found
	public static int GetID(string name)
	{
		// Matches exactly and is case-sensitive: "level1-4" returns -1 while "Level1-4" returns 3.
		// A null name makes ContainsKey throw ArgumentNullException.
		if(_names.ContainsKey(name))
		{
			return _names[name];
		}

		return -1;
	}
	
	public static string GetName(int id)
	{
		// GetName(84) returns "waterBalloonOrange". Ids outside 0-96 return null, so callers must
		// check the result before using it.
		if(_stringIDs.ContainsKey(id))
		{
			return _stringIDs[id];
		}
		
		return null;
	}
}
