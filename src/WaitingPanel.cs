/*
 * Shows a named progress bar that fills over WaitingData.time seconds after Init, then calls
 * onComplete and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class WaitingPanel : PanelBase
{
    private WaitingData data;
    public Text nameTxt;
    public Text contentTxt;
    public Image bar;
    float timer = 0f;
    private bool isStart;
    private void Update()
    {
        if (!isStart) return;
        timer += Time.deltaTime;
        // With a time of 2, the bar is a quarter full after 0.5 seconds.
        bar.fillAmount = (timer / data.time);
        if (timer >= data.time)
        {
            data.onComplete();
            Over();
        }
    }

    private void Over()
    {
        // Clearing isStart stops later frames from calling onComplete again before the deferred
        // Destroy takes effect.
        isStart = false;
        Destroy(this.gameObject);
    }

    public override void Init(object d)
    {
        base.Init(d);
        data = d as WaitingData;
        nameTxt.text = data.Name;
        contentTxt.text = data.content;
        isStart = true;
    }
}
public class WaitingData
{
    private WaitingPanel type;
    public float time;
    public string Name;
    public string content;
    public UnityAction onComplete;
}
