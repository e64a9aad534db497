/*
 * Keeps a stack of screen instances parented under this object, where only the top screen is
 * active. Open resolves a prefab to a cached child instance, hides the current top, then pushes,
 * shows and opens the new one. Close pops screens down to and including the given one, showing
 * each new top in turn. Every frame Update drops tops that were deactivated elsewhere, closes the
 * top on the close action, and ties interactivity and canvas visibility to whether the input
 * component has input; LateUpdate enables that component only while a screen is open.
 */
using System.Collections.Generic;
using Rock;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using static UnityEngine.UnityObjectExtensions;
using Rock.Unity;

public class UiScreenManager : MonoBehaviour {
    [SerializeField] Canvas m_canvas;
    [SerializeField] CanvasGroup m_group;
    [SerializeField] InputComponent m_inputComponent;
    [NotNull, SerializeField] InputActionReference m_closeScreen;
    [SerializeField] bool m_hideWithoutInput;
    
    public bool UseNavigationEvents = true;
    [Display(70, Tooltip = "Stack of active screens, last screen is on top.")]
    public ListReader<UiScreen> ScreenStack => m_stack;
    
    /// <summary>
    /// The last element is the top. Opening a screen that is already lower in the stack pushes it a
    /// second time, so lookups use LastIndexOf.
    /// </summary>
    List<UiScreen> m_stack = new(16);
    /// <summary>
    /// Maps each prefab to the instance GetScreen created for it, so a prefab is instantiated only
    /// once while that instance exists.
    /// </summary>
    Dictionary<UiScreen, UiScreen> m_instances = new(16);

    public UiScreen TopScreen => m_stack.Count > 0 ? m_stack[m_stack.Count - 1] : null;
    public UiScreen SecondScreen => m_stack.Count > 1 ? m_stack[m_stack.Count - 2] : null;
    public InputComponent Input => m_inputComponent;
    public InputActionReference CloseScreenInputAction => m_closeScreen;
    public bool IsActive => m_stack.Count > 0;
    
    protected virtual void Awake() {
        
    }
    protected virtual void OnDestroy() {
        CloseAll();
    }
    protected virtual void OnEnable() {
        // Adopts screens already active among the children, in child order, so the last active
        // child becomes the top; they get OnOpen but not OnShow.
        foreach (Transform child in transform.GetChildren()) {
            if (child.gameObject.activeSelf && child.TryGetComponentSafe(out UiScreen screen) && !m_stack.Contains(screen)) {
                m_stack.Add(screen);
                OnOpen(screen);
            }
        }
    }
    protected virtual void OnDisable() {
    }
    
    public UiScreen GetScreen(UiScreen instanceOrPrefab) {
        if (!TryGetScreen(instanceOrPrefab, out UiScreen instance)) {
            // The new instance is parented under this manager and cached under the prefab key for
            // later calls.
            instance = instanceOrPrefab.InstantiateDisabled(transform);
            m_instances[instanceOrPrefab] = instance;
        }
        return instance;
    }

    public bool IsOpened(UiScreen instanceOrPrefab) {
        return m_stack.Count > 0 && TryGetScreen(instanceOrPrefab, out UiScreen screen) && m_stack.LastIndexOf(screen) >= 0;
    }
    
    private bool TryGetScreen(UiScreen instanceOrPrefab, out UiScreen instance) {
        // A screen already parented here is its own instance; otherwise the cache decides, and a
        // destroyed cached instance compares equal to null, so GetScreen creates a fresh one.
        if (instanceOrPrefab.transform.parent == transform) {
            instance = instanceOrPrefab;
            return true;
        }
        return m_instances.TryGetValue(instanceOrPrefab, out instance) && instance != null;
    }

    public UiScreen FindScreenPrefab(string screenName) {
        if (!NamedAssetStorage.TryGet(screenName, out UiScreen screenAsset)) {
            Debug.LogError("Screen '" + screenName + "' not found in NamedAssetStorage!");
        }

        return screenAsset;
    }
    
    public UiScreen Open(UiScreen screen) {
        screen = GetScreen(screen);
        var old = TopScreen;
        // Reopening the current top changes nothing and just returns it. The old top is hidden
        // before the push, so only the new screen stays active.
        if (screen != old) {
            OnHide(old);
            m_stack.Add(screen);
            OnShow(screen);
            OnOpen(screen);
        }
        return screen;
    }
    
    public UiScreen Open(string screenName) {
        UiScreen screenAsset = FindScreenPrefab(screenName);
        // FindScreenPrefab logs an error for an unknown name, and a null result here opens
        // nothing.
        return screenAsset != null ? Open(screenAsset) : null;
    }
    
    public bool Close(UiScreen screen) {
        if (m_stack.Count > 0 && TryGetScreen(screen, out screen)) {
            // With a stack [A, B, C], Close(B) finds index 1 and pops twice, leaving [A] with A
            // shown again; every screen above the closed one is closed too, and false is returned
            // when the screen is not in the stack.
            int index = m_stack.LastIndexOf(screen);
            if (index >= 0) {
                while (m_stack.Count > index) {
                    CloseTop();
                }
                return true;
            }
        }
        return false; 
    }

    public bool CloseTop() {
        if (m_stack.Count > 0) {
            // The popped screen is hidden before the new top is shown, and its OnClose runs last;
            // TopScreen is null once the stack is empty, which OnShow ignores.
            var screen = m_stack.Pop();
            OnHide(screen);
            OnShow(TopScreen);
            OnClosed(screen);
            return true;
        }
        return false;
    }

    public bool CloseAll() {
        if (m_stack.Count > 0) {
            while (CloseTop()) {
            }
            return true;
        }
        return false;
    }

    protected virtual void OnOpen(UiScreen screen) {
        screen.OnOpen();
    }

    protected virtual void OnClosed(UiScreen screen) {
        screen.OnClose();
    }

    protected virtual void OnShow(UiScreen screen) {
        if (screen != null) {
            // Moving it to the last sibling makes it render above the other screens under this
            // parent.
            screen.transform.SetAsLastSibling();
            screen.gameObject.SetActive(true);
        }
    }
    protected virtual void OnHide(UiScreen screen) {
        if (screen != null) {
            screen.gameObject.SetActive(false);
        }
    }

    protected virtual void Update() {
        // This loops because the newly exposed top may also be inactive.
        while (TopScreen != null && !TopScreen.isActiveAndEnabled) {
            // This can happen if someone disables screen by some other means than Open/Close methods
            CloseTop();
        }

        if (m_inputComponent != null && m_inputComponent.HasInput && TopScreen != null) {
            EventSystem.current.sendNavigationEvents = UseNavigationEvents;
            
            // Closing here can empty the stack, which is why the next step checks TopScreen again.
            if (TopScreen.CloseOnCancel && m_closeScreen.action.triggered) {
                CloseTop();
            }
            if (UseNavigationEvents && TopScreen != null) {
                UiSelectionHelper.UpdateActiveElement(TopScreen);
            }
        }

        if (m_group != null) {
            // Without an input component the group is never interactable.
            m_group.interactable = m_inputComponent != null && m_inputComponent.HasInput;
        }

        if (m_hideWithoutInput && m_canvas != null) {
            m_canvas.enabled = m_inputComponent != null && m_inputComponent.HasInput;
        }
    }

    protected virtual void LateUpdate() {
        if (m_inputComponent != null) {
            // Because this runs after Update, closing the last screen disables the input component
            // in the same frame.
            m_inputComponent.enabled = m_stack.Count > 0;
        }
    }
}
