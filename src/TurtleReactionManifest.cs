/*
 * Serializable asset data: a portrait turtle plus a list of reaction entries, each pairing a voice
 * file name with a reaction, a reaction type and a cameo turtle, defaulting to Default, Portrait
 * and Leo.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TurtleReactionManifest : ScriptableObject
{
	public CameoTurtle portraitTurtle;
	
	public List<TurtleReactionData> reactions;
}


[Serializable]
public class TurtleReactionData
{
	public string voFile = string.Empty;
	public TurtleReaction reaction = TurtleReaction.Default;
	public TurtleReactionType reactionType = TurtleReactionType.Portrait;
	public CameoTurtle cameoTurtle = CameoTurtle.Leo;
}
