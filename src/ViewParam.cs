/*
 * Parameter objects passed to BaseView.OnSetup, with subclasses carrying data for particular
 * views.
 */
using UnityEngine;

public class ViewParam {
}

public class LoadingViewparam : ViewParam {
    private float initProgress;
    /// <summary>
    /// Private, so a LoadingViewparam must be built with an initial progress.
    /// </summary>
    private LoadingViewparam(){}
    public float InitProgress {
        get => initProgress;
        set => initProgress = value;
    }

    public LoadingViewparam(float initValue)
    {
        this.initProgress = initValue;
    }
}

public class SpecialViewParam : ViewParam
{
    public string[] specialNames;
}
