/*
 * One entry in a list of hair choices: it shows a WebAsset.Hair item's name and picture and
 * reports clicks to a target object. The picture comes from the item's cached texture if there is
 * one. Otherwise it is downloaded through WebAccess and cached back on the item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectItem : MonoBehaviour
{
    public UITexture _texture;
    public UILabel _item_name;
    public UIButtonMessage _btn_msg;
    /// <summary>
    /// Set by Setup; clicks are dropped while it is null.
    /// </summary>
    GameObject _msg_target;

    public WebAsset.Hair _item;

    // Use this for initialization
    void Start() {
    
    }
    
    // Update is called once per frame
    void Update() {
    
    }

    public void Setup(Transform parent, GameObject msg_target, WebAsset.Hair item)
    {
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        _item = item;

        _item_name.text = item.name;
        if(item.img_texture == null)
        {
            StartCoroutine(SetTexture(item.img));
        }
        else
        {
            // A new material from the same shader gives this entry its own mainTexture.
            _texture.material = new Material(_texture.material.shader);
            _texture.material.mainTexture = item.img_texture;
        }
        _msg_target = msg_target;
    }

    IEnumerator SetTexture(string tex_url)
    {
        yield return StartCoroutine(
            WebAccess.Instance.GetTexture(tex_url, delegate(Texture2D tex)
            {
                _item.img_texture = tex;
                _texture.material = new Material(_texture.material.shader);
                _texture.material.mainTexture = tex;
            })
        );
    }

    void OnClicked()
    {
        if(_msg_target != null)
        {
            // The receiver gets this SelectItem as the argument, and no error is raised if it has
            // no OnItemClick.
            _msg_target.SendMessage("OnItemClick", this, SendMessageOptions.DontRequireReceiver);    
        }
    }

}
