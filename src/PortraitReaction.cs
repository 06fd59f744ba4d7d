using UnityEngine;
using UnityEngine.UI;
using Bombe;
using LANNEVAN.Sound;

/// <summary>
/// Swaps a turtle portrait Image to reaction sprites while voice lines play. Start takes the
/// reaction manifest from whichever of three score UI components sits on the parent, finds a
/// SndMan, loads the default portrait from Resources and picks a turtle prefix from that sprite's
/// name. When SndMan reports a sound whose id contains a Portrait reaction's voFile, PlayPortrait
/// shows that reaction's sprite and restores the default a quarter second before the sound's
/// duration ends.
/// </summary>
public class PortraitReaction : Disposer {

	public SndMan m_sndMan;
    protected Script _script;
    protected TurtleReactionManifest _manifest;

    string turtleStr;
    
    void Start () 
    {
    	if (this.transform.parent.GetComponent<ScoreUI>() != null)
    	{
    		_manifest = this.transform.parent.GetComponent<ScoreUI>().m_reactionManifest;
    	}
    	else if (this.transform.parent.GetComponent<ScoreUIHacking>() != null)
    	{
    		_manifest = this.transform.parent.GetComponent<ScoreUIHacking>().m_reactionManifest;
    	}
    	else if (this.transform.parent.GetComponent<ScoreUIPizzaLauncher>() != null)
    	{
    		_manifest = this.transform.parent.GetComponent<ScoreUIPizzaLauncher>().m_reactionManifest;
    	}

        if (m_sndMan == null && Camera.main.GetComponent<SndMan>() != null)
        {
            m_sndMan = Camera.main.GetComponent<SndMan>();
        }

        // The playback listener and the Script runner are only set up when the manifest has
        // reactions; PlayPortrait uses _script, so it depends on this branch.
        if (_manifest.reactions.Count > 0) 
        {
            Connect<string>(m_sndMan.playbackStarted, OnSndManSoundTriggered);
            _script = gameObject.AddComponent<Script>();
        }
        
        GetComponent<Image>().overrideSprite = Resources.Load(_manifest.portraitTurtle.ToString() + "Default", typeof(Sprite)) as Sprite;
		Debug.Log (_manifest.portraitTurtle.ToString() + "Default");

		// The prefix is read from the loaded sprite's name; if none of the four names match it
		// stays null and PlayPortrait does nothing.
		if (GetComponent<Image>().overrideSprite.ToString().Contains("Raph"))
		{
			turtleStr = "Raph";
		}
		else if (GetComponent<Image>().overrideSprite.ToString().Contains("Leo"))
		{
			turtleStr = "Leo";
		}
		else if (GetComponent<Image>().overrideSprite.ToString().Contains("Mike"))
		{
			// Mike maps to the prefix Mikey and Don to Donnie, so reaction sprites must use those
			// prefixes.
			turtleStr = "Mikey";
		}
		else if (GetComponent<Image>().overrideSprite.ToString().Contains("Don"))
		{
			turtleStr = "Donnie";
		}
	}

   	protected void OnSndManSoundTriggered(string id)
    {
        foreach (TurtleReactionData data in _manifest.reactions) 
        {
            // Every matching reaction plays and each restarts the script, so the last match is the
            // one shown.
            if (id.Contains(data.voFile) && data.reactionType == TurtleReactionType.Portrait) 
            {
				PlayPortrait(m_sndMan.GetSound(id).duration, data.reaction);
            }
        }
    }

    public void PlayPortrait(float duration, TurtleReaction reaction)
    {
    	if (turtleStr == null)
    	{
    		return;
    	}

		// StopAll drops any running sequence first so an earlier revert cannot overwrite the new
		// reaction mid-sound.
		_script.StopAll();
		_script.Run(
			new Sequence
			(
				new CallFunction(()=>
				{
					// The sprite name is the turtle prefix followed by the reaction's enum name.
					GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(turtleStr + reaction.ToString());
		        }),
		        new Delay(duration - 0.25f),
		        new CallFunction(()=>
				{
		        	GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(turtleStr + "Default");
		        })
		    )
		);
	}
	
	void Update () 
    {
	}
}
