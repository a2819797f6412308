/*
 * Base for UI pages and widgets. Awake runs a fixed setup chain that subclasses hook into: find
 * the "iu" child, initialize data, create content, then wire events, so content creation can rely
 * on bound fields. Listener hooks follow the enable and disable cycle, and close-button listeners
 * are dropped on destroy. Helpers find components by path and load prefabs and sprites from
 * Resources.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using GameUI;

/// <summary>
/// 所有界面与界面元素的基类：Awake时依次绑定组件、初始化数据、注册（创建内容）、绑定事件
/// </summary>
public class UIBehaviour : MonoBehaviour
{
    /// <summary> 界面内容根节点 </summary>
    protected Transform iu;
    /// <summary> 界面根节点（与iu相同） </summary>
    protected Transform transformPage;
    /// <summary> 关闭按钮：界面重写了BtnCloseClick而自己没有绑定时，取iu下的"BtnClose" </summary>
    protected Button btnClose;

    private Transform m_Transform;
    /// <summary>
    /// Caches base.transform on first read; the setter lets code replace the cached value.
    /// </summary>
    public new Transform transform
    {
        get
        {
            if (m_Transform == null)
                m_Transform = base.transform;
            return m_Transform;
        }
        set { m_Transform = value; }
    }

    protected virtual void Awake()
    {
        BindGameObject();
        InitData();
        Regist();
        EventBind();
    }

    protected virtual void OnEnable()
    {
        AddEventListeners();
    }

    protected virtual void OnDisable()
    {
        RemoveEventListeners();
    }

    protected virtual void OnDestroy()
    {
        EventRemove();
    }

    protected virtual void Regist()
    {
        CreatContent();
    }

    protected virtual void BindGameObject()
    {
        // Every subclass needs an "iu" child unless it overrides this method; a missing child
        // throws, as described at Bind.
        iu = Bind<Transform>(transform, "iu");
        transformPage = iu;
    }

    protected virtual void InitData() { }

    protected virtual void CreatContent() { }

    protected virtual void EventBind()
    {
        // Reflection looks up BtnCloseClick on the runtime type. Its DeclaringType differs from
        // UIBehaviour only when a subclass overrides it, and only then is "BtnClose" under iu
        // bound.
        if (btnClose == null && GetType().GetMethod("BtnCloseClick", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType != typeof(UIBehaviour))
            btnClose = Bind<Button>(iu, "BtnClose");
        if (btnClose != null)
        {
            btnClose.onClick.AddListener(BtnCloseClick);
            btnClose.onClick.AddListener(ButtonClickAudio);
        }
    }

    protected virtual void EventRemove()
    {
        if (btnClose != null)
            btnClose.onClick.RemoveAllListeners();
    }

    protected virtual void AddEventListeners() { }

    protected virtual void RemoveEventListeners() { }

    protected virtual void BtnCloseClick() { }

    public virtual void ShowPage(DataBase data = null) { }

    public virtual void HidePage() { }

    /// <summary> 按路径（可含'/'）取子物体上的组件 </summary>
    protected T Bind<T>(Transform parent, string path) where T : Component
    {
        // Transform.Find returns null for a missing path, so GetComponent then throws a
        // NullReferenceException.
        return parent.Find(path).GetComponent<T>();
    }

    protected T Bind<T>(Transform target) where T : Component
    {
        return target.GetComponent<T>();
    }

    /// <summary> 按钮点击音效 </summary>
    protected void ButtonClickAudio()
    {
        UISingletonBase<GameAudioManager>.Instance.PlayClip("Click");
    }

    protected static GameObject LoadPrefab(string name)
    {
        return Resources.Load<GameObject>("Prefabs/" + name);
    }

    /// <summary> 图集中的图片，名字为空时返回null </summary>
    protected Sprite LoadAtlasSprite(LoadSpriteType type, string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        // The path is built as Atlas/<type name>/<name>; Resources.Load gives null when no sprite
        // is there.
        return Resources.Load<Sprite>("Atlas/" + type + "/" + name);
    }
}
