/*
 * Builds the objects the game's scripts expect to find and wires their references by reflection.
 * Each object is created under a root that stays inactive, and its component is added through Add
 * and Wire. Wire gives every serialized field that holds a GameObject or a component a new child
 * named after the field. Template and Under then move some of those children into the nesting that
 * the list screens use; Template runs first so that Under can find a scroll view Template created.
 * Only after everything is built are the objects detached and the root destroyed, and GameScene is
 * registered as a scene whose load creates one object.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the engine would load from the game's scenes: the objects the scripts expect, with their
/// serialized fields wired. A field that holds a component or an object gets a child object named
/// after the field.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        Add<FishGameApp>("FishGameApp", root);
        Add<UIStateManage>("UIStateManage", root);
        // Camera is added and wired like the rest, but UICamera is added to the same object
        // directly, so its own fields are not wired.
        Add<Camera>("UICamera", root).gameObject.AddComponent<UICamera>();
        Add<TgVersion>("TgVersion", root);
        Add<UnityAndroidCommon>("UnityAndroidCommon", root);
        Add<Qihu360SdkMgr>("Qihu360SdkMgr", root);
        Add<UIPopupDialog>("UIPopupDialog", root);
        Add<UISmallDialog>("UISmallDialog", root);
        Add<UILoadingWidget>("UILoadingWidget", root);
        Add<UISceneLoadingWidget>("UISceneLoadingWidget", root);
        Add<UIRewardDialog>("UIRewardDialog", root);
        Add<UIAnnouncement>("UIAnnouncement", root);
        Add<UINotificationBar>("UINotificationBar", root);
        Add<UIUnFreezeCoin>("UIUnFreezeCoin", root);
        Add<UIWebViewCommon>("UIWebViewCommon", root);

        UIHuafei huafei = Add<UIHuafei>("UIHuafei", root);
        Template(huafei, "itemStorage", "itemScrollView", typeof(UIHuafeiItem), "HuafeiItem");
        Template(huafei, "exchangeLogStorage", "exchangeLogScrollView", typeof(UIHuafeiExchgItem), "ExchgItem");
        // inputObj is the child that Wire made for that GameObject field; a component added to it
        // afterwards needs its own Wire call.
        Wire(huafei.inputObj.AddComponent<UIHuafeiSubmit>());
        // Template has already put the item storage under itemScrollView, so moving the scroll
        // view here carries the list with it.
        Under(huafei, "mainObj", "itemScrollView", "submitBtn", "exchangeLogBtn");
        Under(huafei, "exchangeLogObj", "exchangeLogScrollView", "chgEmptyLabel");
        Template(Add<UIHuafeiHelp>("UIHuafeiHelp", root), "storage", "scrollView", typeof(UIRoomItem), "RoomItem");
        Add<UIHuodong>("UIHuodong", root);
        UIHuodongGift gift = Add<UIHuodongGift>("UIHuodongGift", root);
        Under(gift, "gift", "giftTitleLabel", "giftButtonLabel", "m_UIButton");
        Under(gift, "share", "qqShareNum", "weixinShareNum", "pyqShareNum", "qqkjShareNum");
        Template(Add<UIIap>("UIIap", root), "itemStorage", "scrollView", typeof(UIIapItem), "IapItem");
        Template(Add<UILeadboard>("UILeadboard", root), "itemStorage", "scrollView", typeof(LeadboardItem), "LeadboardItem");

        GameObject fade = new GameObject("FadeSprite");
        fade.transform.parent = root.transform;
        fade.AddComponent<UISprite>().spriteName = "fade";
        fade.AddComponent<UISpriteAlphaAnimation>().startVisable = true;
        foreach (string path in new string[] { "small_01", "small_02", "line_01", "line_02", "line_03" })
        {
            GameObject tweenPath = new GameObject(path);
            tweenPath.transform.parent = root.transform;
            // Each path object carries the same name as its pathName, one for each entry of the
            // list.
            tweenPath.AddComponent<iTweenPath>().pathName = path;
        }

        // Out of the inactive root, each object wakes up with its fields wired, as after a scene load.
        foreach (Transform child in Children(root.transform))
        {
            child.parent = null;
        }
        // By now every child has been moved off, so only the empty root is destroyed.
        UnityEngine.Object.Destroy(root);

        Engine.DefineScene("GameScene", delegate ()
        {
            new GameObject("GameScene").AddComponent<GameSceneUnload>();
        });
    }

    private static Transform[] Children(Transform parent)
    {
        Transform[] children = new Transform[parent.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = parent.GetChild(i);
        }
        return children;
    }

    private static T Add<T>(string name, GameObject parent) where T : Component
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent.transform;
        return Wire(obj.AddComponent<T>());
    }

    private static T Wire<T>(T component) where T : Component
    {
        // The walk covers the concrete type and each base up to, but not including, MonoBehaviour.
        // DeclaredOnly lists each field once, at the level that declares it, so private fields of
        // base classes are seen too. For a type not derived from MonoBehaviour, the walk ends when
        // BaseType is null.
        for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                // Only fields that are public or marked [SerializeField] and still null are
                // filled, so a value set by an initializer is kept; fields of other types are left
                // alone.
                if (!serialized || field.GetValue(component) != null)
                {
                    continue;
                }
                GameObject child = null;
                if (field.FieldType == typeof(GameObject))
                {
                    child = new GameObject(field.Name);
                    field.SetValue(component, child);
                }
                else if (typeof(Component).IsAssignableFrom(field.FieldType))
                {
                    child = new GameObject(field.Name);
                    // A component field gets a child holding that component type, itself wired
                    // recursively. A GameObject field such as UIHuafei.inputObj gets an empty
                    // child named inputObj.
                    field.SetValue(component, Wire(child.AddComponent(field.FieldType)));
                }
                if (child != null)
                {
                    child.transform.parent = component.transform;
                }
            }
        }
        return component;
    }

    /// <summary>
    /// Moves the objects of the named fields (or named children) under the object of parentField.
    /// </summary>
    private static void Under(Component screen, string parentField, params string[] names)
    {
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // The parent field must hold a GameObject. Each name is a field holding a GameObject or a
        // component, or, when no such field exists, a direct child of the screen with that name,
        // as Template creates.
        Transform parent = ((GameObject)screen.GetType().GetField(parentField, flags).GetValue(screen)).transform;
        foreach (string name in names)
        {
            FieldInfo field = screen.GetType().GetField(name, flags);
            object value = field != null ? field.GetValue(screen) : screen.transform.Find(name);
            Transform child = value is GameObject ? ((GameObject)value).transform : ((Component)value).transform;
            child.parent = parent;
        }
    }

    /// <summary>
    /// Puts a list under a scroll view (the screen's own, or a new one) and gives it an item
    /// template: an inactive child holding the item's component.
    /// </summary>
    private static void Template(Component screen, string storageField, string scrollField, Type itemType, string itemName)
    {
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // The storage field must hold a UIItemStorageDerive. The scroll view comes from the
        // screen's field when that field is set; otherwise a new one, named after the field, is
        // made under the screen.
        UIItemStorageDerive storage = (UIItemStorageDerive)screen.GetType().GetField(storageField, flags).GetValue(screen);
        FieldInfo scrollInfo = screen.GetType().GetField(scrollField, flags);
        UIScrollView scroll = scrollInfo != null ? (UIScrollView)scrollInfo.GetValue(screen) : null;
        if (scroll == null)
        {
            scroll = new GameObject(scrollField).AddComponent<UIScrollView>();
            scroll.transform.parent = screen.transform;
        }
        storage.transform.parent = scroll.transform;
        GameObject item = new GameObject(itemName);
        // The template is inactive before its component is added. Setting the private
        // m_itemTemplate field of UIItemStorageDerive hands this object to the storage as its item
        // template.
        item.SetActive(false);
        item.transform.parent = storage.transform;
        Wire(item.AddComponent(itemType));
        typeof(UIItemStorageDerive).GetField("m_itemTemplate", flags).SetValue(storage, item);
    }
}
