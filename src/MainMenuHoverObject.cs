/*
 * Shows the linked object only while the pointer hovers over this one. The object starts hidden,
 * and hover is ignored while the component is disabled.
 */
using UnityEngine;

public class MainMenuHoverObject : MonoBehaviour
{
    public GameObject m_Object;

	void Start()
    {
        m_Object.gameObject.SetActive(false);
	}
    void OnHover(bool isOver)
    {
        if (enabled == true)
        {
            m_Object.SetActive(isOver);
        }
    }
}
