/*
 * Loads the first two ViewIndex views from Resources/View by enum name, keys each by its own
 * viewIndex, hides them, then switches to currentViewIndex with a loading parameter of 0.
 * SwitchView hides the active view, optionally waiting for its hide callback, then activates and
 * shows the new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

enum ViewStatus
{
	None,
	Showing,
	Hiding
}


public class ViewManager : MonoBehaviour
{
	public static ViewManager instance;

	public ViewIndex currentViewIndex;
	private Dictionary<ViewIndex, BaseView> dicView = new Dictionary<ViewIndex, BaseView>();

	private List<BaseView> viewStacks = new List<BaseView>();
	public BaseView currentView;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Only enum values 0 and 1 are loaded; Dictionary.Add throws if two prefabs report the
		// same viewIndex.
		for (int i = 0; i < 2; i++)
		{
			ViewIndex viewIndex = (ViewIndex) i;
			string prefabPath = viewIndex.ToString();
			GameObject go =
				Instantiate(Resources.Load("View/" + prefabPath, typeof(GameObject))) as
					GameObject;
			go.transform.SetParent(transform, false);
			RectTransform rectTransform = go.GetComponent<RectTransform>();
			// Zero offsets stretch the view to fill this parent.
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;
			var view = go.GetComponent<BaseView>();
			dicView.Add(view.viewIndex, view);
			view.HideView();
			go.SetActive(false);
		}

		SwitchView(currentViewIndex, new LoadingViewparam(0));
	}

	public void SwitchView(ViewIndex index, ViewParam param = null, bool isWaitForCurrentViewHide = true
		, Action callBack = null)
	{
		if (currentView != null)
		{
			// When waiting, the new view is shown from the hide callback; otherwise hide and show
			// start together.
			if (isWaitForCurrentViewHide)
			{
				currentView.HideView(true, () => ShowNewView(index, param, callBack));
			}
			else
			{
				currentView.HideView();
				ShowNewView(index, param, callBack);
			}
		}
		else ShowNewView(index, param, callBack);
	}

	private void ShowNewView(ViewIndex index, ViewParam param = null, Action callBack = null)
	{
		// An index with no loaded view throws KeyNotFoundException here.
		currentView = dicView[index];
		currentView.gameObject.SetActive(true);
		currentView.ShowView(param, callBack);
	}
}
