/*
 * Opens one popup at a time: each popup's mediator registers its view's object under its GamePopup.
 */
using System.Collections.Generic;
using UnityEngine;
using VellaDor.Zombie.Common;

namespace VellaDor.Zombie.UserInterface
{
    /// <summary>
    /// Keeps one object per GamePopup and shows at most one of them at a time. Registering hides
    /// the object, opening first hides whatever popup is current, and closing hides the current
    /// popup and clears current.
    /// </summary>
    public class PopupController
    {
        private readonly Dictionary<GamePopup, GameObject> popups = new Dictionary<GamePopup, GameObject>();

        public GamePopup? current { get; private set; }

        public void Register(GamePopup popup, GameObject popupObject)
        {
            // Registering the same popup again replaces its object and leaves the old object as it
            // is.
            popups[popup] = popupObject;
            popupObject.SetActive(false);
        }

        public void Open(GamePopup popup)
        {
            Close();
            current = popup;
            GameObject popupObject;
            // A popup with no registered object still becomes current, so Open shows nothing and a
            // later Close only clears current.
            if (popups.TryGetValue(popup, out popupObject))
            {
                popupObject.SetActive(true);
            }
        }

        public void Close()
        {
            if (current.HasValue && popups.ContainsKey(current.Value))
            {
                popups[current.Value].SetActive(false);
            }
            current = null;
        }
    }
}
