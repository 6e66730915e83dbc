using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers that build objects as the Unity editor would: a named object under a parent at a
/// local position, components with their inspector fields, blank named art.
/// </summary>
public static class Make
{
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static Sprite Art(string name)
    {
        if (!sprites.TryGetValue(name, out Sprite sprite)) sprites[name] = sprite = Sprite.Create(name);
        return sprite;
    }

    /// <summary>An object not in the scene, for Instantiate to copy.</summary>
    public static GameObject Prefab(string name, string tag = "Untagged", bool ui = false)
    {
        GameObject go = GameObject.CreatePrefab(name, ui);
        go.tag = tag;
        return go;
    }

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T component = go.AddComponent<T>();
        set?.Invoke(component);
        return component;
    }

    public static SpriteRenderer Look(GameObject go, string art) => Add<SpriteRenderer>(go, r => r.sprite = Art(art));

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = true) =>
        Add<BoxCollider2D>(go, c => { c.size = new Vector2(width, height); c.isTrigger = trigger; });

    public static CircleCollider2D Circle(GameObject go, float radius, bool trigger = true) =>
        Add<CircleCollider2D>(go, c => { c.radius = radius; c.isTrigger = trigger; });
}
