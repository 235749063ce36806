using UnityEngine;

namespace UI.Level
{
    /// <summary>
    /// Base of the level's pop-ups: they start hidden and Show activates them.
    /// </summary>
    public abstract class APopUp : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }
    }
}
