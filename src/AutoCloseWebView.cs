/*
 * Closes the sibling WebViewPage when this component is disabled, unless that happens before Start
 * has found it.
 */
using UnityEngine;

public class AutoCloseWebView : MonoBehaviour {
	private WebViewPage m_Page;
    // Use this for initialization
    private void Start() {
	    m_Page = GetComponent<WebViewPage>();
    }

    private void OnDisable() {
	    if (m_Page != null) m_Page.CloseView();
    }
}
