/*
 * Shows eula.htm or pp.htm in a web view. Start picks the file by the static isEULA flag and asks
 * the matching PageUpdater to refresh it. OnPageUpdated then opens the copy in persistent data,
 * and the on-screen button closes the view or flips the choice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Linq;
using NickTemplate;

public class SampleWebViewSceneController : MonoBehaviour
{
    public static bool isEULA = false;
    public WebViewFactory webViewFactory;

    private string fileName;
    WebViewObject webViewObject = null;

	public void Start(){
        this.fileName = isEULA ? "eula.htm" : "pp.htm";        
        Debug.Log("Start Updater");
        // Picks the first PageUpdater whose pageName equals the chosen file name.
        PageUpdater pu = UnityEngine.Object.FindObjectsOfType<PageUpdater> ().Where (x => x.pageName == fileName).FirstOrDefault();
        pu.UpdatePage();
    }

    public void initWebView(string pagePath){
        Debug.Log("Init web view");
        // Only one web view exists at a time, so a repeat call while one is open does nothing.
        if(webViewFactory && webViewObject == null){
			webViewObject = webViewFactory.CreateWebViewObject();
			// Margins are fractions of the camera size: a 1080x1920 camera gives 54, 384, 54, 96.
			webViewObject.SetMargins((int)(Camera.main.pixelWidth * 0.05f), (int)(Camera.main.pixelHeight * 0.2f), (int)(Camera.main.pixelWidth * 0.05f), (int)(Camera.main.pixelHeight * 0.05f));
	        webViewObject.SetVisibility(true);

	        if(File.Exists(pagePath)){
	            Debug.Log("Load file");
	            webViewObject.LoadURL("file://" + pagePath);
	        }else{
	            Debug.Log("Load failed");
	            webViewObject.LoadURL("file:///android_asset/error.htm");            
	        }
		}
    }

    public void closeWebView(){
        if(webViewObject != null){
            webViewObject.Destroy();
        }        
    }

    public void OnPageUpdated(bool success){
        // The success flag is ignored, and the File.Exists check in initWebView chooses the
        // fallback page.
        this.initWebView(Application.persistentDataPath + "/" + this.fileName);
    }

    void OnGUI() {
        if (GUI.Button(new Rect(10, 10, 140, 70), "Tap: EULA or PP")) {            
            if(webViewObject != null){
                closeWebView();
                // Clearing the reference lets the next initWebView create a new view.
                webViewObject = null;
            }else{
                isEULA = !isEULA;
                this.Start();
            }
        }
    }
}
