/*
 * Keeps at most one UI window open on the scene's "Canvas" and survives scene loads. Awake indexes
 * the serialised type and prefab pairs; OpenWindow closes any current window, then instantiates a
 * fresh copy of the requested prefab under the canvas and shows it. Closing is asynchronous, so
 * destruction and the follow-up callback wait for the window's OnHidden event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour {
    public float CanvasWidth { get; private set; }

    private Canvas _canvas;
    private UIWindow _currentWindow;

    public WindowsStruct[] Windows;
    private Dictionary<WindowType, UIWindow> _windows = new Dictionary<WindowType, UIWindow>();

    public void Awake() {
        DontDestroyOnLoad (gameObject);
        Initialise();
    }

    // The instantiation of the windows, any windows that are spawned on the screen will fall on the canvas.
    private void Initialise() {
        // Looked up by name once in Awake, so an object named Canvas must exist then; CanvasWidth
        // is its RectTransform width at that moment.
        _canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        CanvasWidth = _canvas.GetComponent<RectTransform>().sizeDelta.x;
        foreach (WindowsStruct item in Windows) {
            // Dictionary.Add throws if two entries share a WindowType.
            _windows.Add(item.WindowType, item.Window);
        }
    }

    public void OpenWindow(WindowType value) {
        if (!_windows.ContainsKey(value)) {
            throw new NullReferenceException(string.Format("Window of type {0} does not exist.", value));
        }

        UIWindow windowGO = _windows[value];
        CloseCurrentWindow(() => {
            UIWindow aWindow = Instantiate(windowGO);
            aWindow.transform.SetParent(_canvas.transform, false);
            _currentWindow = aWindow;
            _currentWindow.Show();
        });

    }

    // We destroy the window when it's closing completely.
    public void CloseCurrentWindow (Action onCloseCompleteCallback = null) {
        if (_currentWindow == null) {
            if (onCloseCompleteCallback != null) {
                onCloseCompleteCallback();
            }
            return;
        }
        UIWindow closingWindow = _currentWindow;
        // Cleared before Hide, so GetCurrentWindow and later close calls already treat the window
        // as gone while it animates out.
        _currentWindow = null;
        closingWindow.Hide();
        // The handler is attached after Hide is called, so this relies on OnHidden being raised
        // later rather than inside Hide.
        closingWindow.OnHidden += () => {
            Destroy(closingWindow.gameObject);
            if (onCloseCompleteCallback != null) {
                onCloseCompleteCallback();
            }
        };
    }

    public UIWindow GetCurrentWindow() {
        return _currentWindow;
    }
}
