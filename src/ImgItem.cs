/*
 * Value type that pairs an image type, a state and any target object. Other code can only read
 * these, because the constructor sets them.
 */
using UnityEngine;

public enum ImgItemType { }
public enum ImgItemState { }

public struct ImgItem
{
    public ImgItem(ImgItemType type, ImgItemState state, object target)
    {
        m_Type = type;
        m_State = state;
        m_Target = target;
    }

    public ImgItemType m_Type { get; private set; }
    public ImgItemState m_State { get; private set; }
    public object m_Target { get; private set; }
}
