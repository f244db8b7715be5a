/*
 * Pairs one scene GameObject with an id, name, url and eAssetType; Show and Hide set the object's
 * active state and a visibility flag together, and Destroy removes the object.
 */
using UnityEngine;

public class Asset {
    public int _id;
    public string _name;
    public string _url;
    public eAssetType _type;

    protected GameObject _gameobject;

    protected bool _is_visible = false;

    public Asset( int id, string name, string url, eAssetType type, GameObject gameobject)
    {
        _id = id;
        _name = name;
        _url = url;
        _type = type;
        _gameobject = gameobject;
        // The constructor sets only the flag, not SetActive, so a Cloth asset reports invisible
        // until Show is called even if its object is active.
        if (type != eAssetType.Cloth)
        {
            _is_visible = true;
        }
    }
    virtual public void Show()
    {
        _gameobject.SetActive(true);
        _is_visible = true;
    }
    virtual public void Hide()
    {
        _gameobject.SetActive(false);
        _is_visible = false;
    }
    public void Destroy()
    {
        GameObject.Destroy(_gameobject);
    }

    public bool IsVisible()
    {
        return _is_visible;
    }

    public GameObject GetGameObject()
    {
        return _gameobject;
    }

}
