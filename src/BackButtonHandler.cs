using UnityEngine;

public class BackButtonHandler : MonoBehaviour {
	
	// flag to exit game when this menu closes
	public bool m_ExitGameOnMenuClose;
	// list of sub menus that handle closing themselves while active
	public GameObject[] m_SubMenus;
	
	void Update () {
		
		// back button is actually esc on PC
		if(Input.GetKeyDown(KeyCode.Escape)) {
			
			//Are any sub menus active? If so, let them handle closing themselves and dont do anything
			bool subMenuActive = false;
			// Every entry must be assigned; a null entry throws here.
			foreach(var menu in m_SubMenus) {
				if(menu.activeInHierarchy) {
					subMenuActive = true;
					break;
				}
			}
			
			if(!subMenuActive) {
				// exit game when this active
				if(m_ExitGameOnMenuClose) {
					// The app quits only on a YES result. Any other answer keeps the game running
					// and this menu open.
					var dialog = new MobileNativeDialog("Quit?", "Are you sure you want to quit?");
					dialog.OnComplete += OnDialogClose;
				}
				// close this menu
				else gameObject.SetActive(false);
			}
		}
	}

	void OnDialogClose(MNDialogResult result) {
		//parsing result
		switch(result) {
		    case MNDialogResult.YES:
		        Debug.Log ("******* QUITTING APP ************"); 
		        Application.Quit();
		        break;
		}
	}
}
