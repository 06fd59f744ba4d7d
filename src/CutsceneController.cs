/*
 * Plays a cutscene built from inspector-listed items and then loads the next scene. Start turns
 * the item list into a master Sequence of Parallel groups and hands it to a ScriptRunner, which
 * Update advances each frame. The run ends in OnSequenceCompleted, reached either by the final
 * action or by the skip button after it stops the runner.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

using Bombe;

public class CutsceneController : MonoBehaviour {
    public string nextScene;
    public Button skipButton;
    public List<CutsceneScriptItem> items;
	protected ScriptRunner _script;
	
	IEnumerator Start ()  {

        // The runner is created one frame later, and until then _script is null, so Update does
        // nothing.
        yield return null;
		_script = new ScriptRunner ();
		
		Parallel currentGroup = new Parallel ();
		// The master sequence starts with an empty group, so any items before the first NextGroup
		// entry land in it.
		Sequence masterSequence = new Sequence (currentGroup);
		
		for (int i = 0; i < items.Count; i++)
		{
			CutsceneScriptItem item = items[i];
            // A NextGroup entry only opens a new group, and its sound, animation and delay fields
            // are ignored.
            if(item.type.Equals(CutsceneScriptItem.SequenceType.NextGroup)) {
                currentGroup = new Parallel();
                masterSequence.Add(currentGroup);
            } else
            {
                if (item.sound != null)
                {
                    currentGroup.Add(new PlaySound(item.sound));
                }

                if (!string.IsNullOrEmpty(item.animationStateName))
                {
                    AddAnimationToAction(currentGroup, item.animator, item.animationStateName);
                }

                // Only Delay-type entries with a positive delay add a wait.
                if (item.type.Equals(CutsceneScriptItem.SequenceType.Delay) && item.delay > 0f)
                {
                    Debug.Log("Adding delay");
                    currentGroup.Add(new Delay(item.delay));
                }
            }
		}
		
		// This action is added last so that completion fires after every group has run.
		masterSequence.Add(new CallFunction(OnSequenceCompleted));
		
		
		_script.Run (masterSequence);

        if(skipButton != null)
        {
            skipButton.onClick.AddListener(OnSkipClick);
        }
	}

    protected void AddAnimationToAction(Parallel action,Animator animator, string animationName)
    {
        // The Play call is wrapped in an action so it happens when the group runs, not while the
        // script is being built.
        action.Add(new CallFunction(delegate ()
        {
            animator.Play(animationName);
        }));
    }
    protected void OnSkipClick()
    {
        _script.Stop();
        OnSequenceCompleted();
        
    }
    void Update()
    {
        if (_script != null && _script.running)
        {
            _script.Update(Time.deltaTime, gameObject);
        }
    }


    protected void OnSequenceCompleted()
    {
        if (skipButton != null)
        {
            skipButton.onClick.RemoveListener(OnSkipClick);
            // The button is cleared so OnDestroy won't remove the listener a second time.
            skipButton = null;
        }
        
        string nextLevel = nextScene;
        if (string.IsNullOrEmpty(nextLevel))
        {
            // With no nextScene set, the name is derived from the active scene, so "Cutscene3"
            // becomes "Level3".
            nextLevel = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Replace("Cutscene", "Level");
        }

		 Preloader.Goto(nextLevel);
    }
	void OnDestroy()
    {
        if(skipButton != null)
        {
            skipButton.onClick.RemoveListener(OnSkipClick);
        }



    }

}
