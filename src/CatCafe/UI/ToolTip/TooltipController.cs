using UnityEngine;

namespace CatCafe.UI.ToolTip
{
    /// <summary>
    /// Parent of the on-screen tooltips, each one a child object.
    /// </summary>
    public class TooltipController : MonoBehaviour
    {
        public void HideAllTooltips()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
