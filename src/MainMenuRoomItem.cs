/*
 * A room button in the menu. It swaps two textures by enabled, hover and press state, and shows a
 * bet info panel on hover once room data has arrived. On click it asks MainMenuManager to join its
 * group and room, or opens the login box when no player data is loaded. SetInfo fills the three
 * info labels and marks the item as updated; MainMenuRoomList checks that mark to skip items it
 * has already filled.
 */
using UnityEngine;

public class MainMenuRoomItem : MonoBehaviour
{
    public MainMenuManager m_MainMenu;
    public GameObject m_InfoRoot;
    /// <summary>
    /// Three labels for minimum bet, maximum bet and gold limit, in the order SetInfo writes them.
    /// </summary>
    public UILabel[] m_LabelInfos;
    /// <summary>
    /// Both texture arrays need four entries: 0 idle, 1 hovered, 2 pressed, 3 disabled. For a room
    /// that is not enabled, m_TextureButs[3] also serves hover and press.
    /// </summary>
    public Texture2D[] m_TextureMain;
    public Texture2D[] m_TextureButs;
    public UITexture m_TextureMax;
    public UITexture m_TextureMin;
    public string m_GroupName = "3D动物";
    public string m_RoomName = "新手房";
    public bool IsEnableRoom = false;
    public GameObject m_LoginBox;

    /// <summary>
    /// Becomes true in SetInfo and is never cleared here. Until then the info panel stays hidden.
    /// </summary>
    private bool m_UpdateRoomData = false;
    public bool UpdateRoomData
    {
        get { return m_UpdateRoomData; }
        private set { m_UpdateRoomData = value; }
    }
    /// <summary>
    /// The enabled state is the collider's state. With no collider the item reads as disabled, and
    /// setting the property does nothing.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            var col = GetComponent<Collider>();
            return col && col.enabled;
        }
        set
        {
            var col = GetComponent<Collider>();

            if (!col) return;

            // Images refresh only when the state actually changes.
            if (col.enabled != value)
            {
                col.enabled = value;
                UpdateImage();
            }
        }
    }
    void Start()
    {
        UpdateImage();
    }
    public void SetInfo(int _min, int _max, int _limit)
    {
        m_UpdateRoomData = true;
        // Non-positive values show fallbacks: min becomes 1, while max and limit become 0. For
        // example, SetInfo(0, 500, -1) shows 1, 500, 0.
        if (_min <= 0)
        {
            m_LabelInfos[0].text = "1";
        }
        else
        {
            m_LabelInfos[0].text = _min.ToString();
        }
        if (_max <= 0)
        {
            m_LabelInfos[1].text = "0";
        }
        else
        {
            m_LabelInfos[1].text = _max.ToString();
        }
        if (_limit <= 0)
        {
            m_LabelInfos[2].text = "0";
        }
        else
        {
            m_LabelInfos[2].text = _limit.ToString();
        }
    }
    void OnEnable()
    {
        UpdateImage();
    }
    void UpdateImage()
    {
        if (isEnabled)
        {
            // Reads the current highlight from UICamera rather than a hover argument. That way the
            // right image shows after enabling or after a press ends.
            m_InfoRoot.SetActive(IsEnableRoom && m_UpdateRoomData && UICamera.IsHighlighted(gameObject));
            m_TextureMax.mainTexture = UICamera.IsHighlighted(gameObject) ? m_TextureMain[1] : m_TextureMain[0];
            if (IsEnableRoom == true)
            {
                m_TextureMin.mainTexture = UICamera.IsHighlighted(gameObject) ? m_TextureButs[1] : m_TextureButs[0];
            }
            else
            {
                m_TextureMin.mainTexture = UICamera.IsHighlighted(gameObject) ? m_TextureButs[3] : m_TextureButs[0];
            }
        }
        else
        {
            // A disabled item shows index 3 for both textures, whatever the room state is.
            m_TextureMax.mainTexture = m_TextureMain[3];
            m_TextureMin.mainTexture = m_TextureButs[3];
        }
        // MakePixelPerfect resizes each widget to match its newly assigned texture.
        m_TextureMax.MakePixelPerfect();
        m_TextureMin.MakePixelPerfect();
    }

    void OnHover(bool isOver)
    {
        if (isEnabled == true)
        {
            m_InfoRoot.SetActive(IsEnableRoom && m_UpdateRoomData && isOver);
            m_TextureMax.mainTexture = isOver ? m_TextureMain[1] : m_TextureMain[0];
            m_TextureMax.MakePixelPerfect();

            if (IsEnableRoom == true)
            {
                m_TextureMin.mainTexture = isOver ? m_TextureButs[1] : m_TextureButs[0];
            }
            else
            {
                m_TextureMin.mainTexture = isOver ? m_TextureButs[3] : m_TextureButs[0];
            }
            m_TextureMin.MakePixelPerfect();
        }
    }
    void OnPress(bool pressed)
    {
        // Unlike OnHover, a press does not check isEnabled. Releasing falls back to UpdateImage,
        // which redraws for the current state.
        if (pressed == true)
        {
            m_InfoRoot.SetActive(IsEnableRoom && m_UpdateRoomData && pressed);
            m_TextureMax.mainTexture = m_TextureMain[2];
            m_TextureMax.MakePixelPerfect();
            if (IsEnableRoom == true)
            {
                m_TextureMin.mainTexture = m_TextureButs[2];
            }
            else
            {
                m_TextureMin.mainTexture = m_TextureButs[3];
            }
            m_TextureMin.MakePixelPerfect();
        }
        else
        {
            UpdateImage();
        }
    }
    void OnClick()
    {
        // Clicks on a room that is not enabled do nothing. An empty SelfData means no player is
        // logged in, so the login box opens instead of a join.
        if (IsEnableRoom == true)
        {
            if (SmartFoxConnection.Instance.SelfData.Size() > 0)
            {
                if (IsEnableRoom == true)
                {
                    m_MainMenu.ToChildRoom(m_GroupName, m_RoomName);
                }
            }
            else
            {
                UIViewportManager.Instance.CreateChildViewport<LoginBox>(m_LoginBox);
            }
        }
    }
}
