/*
 * Base for UI content objects bound to a view. The view-taking constructor calls the virtual
 * GetView and then AddEventListener, so subclass overrides run before the subclass constructor
 * body. Dispose calls RemoveEventListener, and event registration is skipped while no
 * UIEventCenter instance exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using GameUI;

namespace UIContent
{
	public class GameContent
	{
		protected GameContent(){}

		protected GameContent(UIBehaviour view)
		{
			GetView(view);
			AddEventListener();
		}

		protected virtual void GetView(UIBehaviour view){}

		protected void AddEvent(UIEventID id, UIEventHandle callback)
		{
			// With no event center, registration silently does nothing instead of throwing.
			if (UISingletonBase<UIEventCenter>.Instance == null)
				return;
			UISingletonBase<UIEventCenter>.Instance.AddEventListen(id, callback);
		}

		protected void RemoveEvent(UIEventID id)
		{
			if (UISingletonBase<UIEventCenter>.Instance == null)
				return;
			UISingletonBase<UIEventCenter>.Instance.RemoveEventListen(id);
		}

		protected virtual void AddEventListener(){}

		protected virtual void RemoveEventListener(){}

		protected virtual void Dispose()
		{
			RemoveEventListener();
		}
	}
}
