/*
 * Counts the timer down each frame; once it drops below zero, it invokes callback and destroys its
 * own GameObject.
 */
using UnityEngine;
using System;

public class Gap:MonoBehaviour{
    float _timer = 1f;
    public Action callback;
    public void Init(Action ac , float timer = 1f){
        callback = ac;
        _timer = timer;
    }
	void Update () {
        _timer -=Time.deltaTime;
        if (_timer<0)
        {
            callback();
            Destroy(gameObject);
        }
	}
}
