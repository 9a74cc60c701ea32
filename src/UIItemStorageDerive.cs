using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of items made from one item template, as children of this object.
/// </summary>
public class UIItemStorageDerive : MonoBehaviour
{
    [SerializeField]
    private GameObject m_itemTemplate;
    public List<GameObject> m_ListObj = new List<GameObject>();

    public void ReBuild(int count)
    {
        foreach (GameObject obj in m_ListObj)
        {
            Destroy(obj);
        }
        m_ListObj.Clear();
        for (int i = 0; i < count; i++)
        {
            GameObject item = Instantiate(m_itemTemplate);
            item.name = m_itemTemplate.name + i;
            item.transform.parent = transform;
            item.SetActive(true);
            m_ListObj.Add(item);
        }
    }

    /// <summary>
    /// The grid's columns and rows only place the items on the screen.
    /// </summary>
    public void ReBuild(int cols, int rows, int count)
    {
        ReBuild(count);
    }
}
