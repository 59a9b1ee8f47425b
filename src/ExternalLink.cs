/*
 * Opens the given URL through Application.OpenURL as a public method other components can call.
 */
using UnityEngine;

public class ExternalLink : MonoBehaviour
{
    public void OpenExternalLink(string url)
    {
        Application.OpenURL(url);
    }
}
