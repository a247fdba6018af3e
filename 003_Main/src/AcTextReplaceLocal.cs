/*
 * Replaces a UI Text's content with a system text looked up by its SystemTextId. After writing it,
 * the component disables itself. Start and OnEnable each start the coroutine, and the component
 * also runs in the editor.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AcTextReplaceLocal : MonoBehaviour
{
    /// <summary>変更対象のテキスト</summary>
    [SerializeField]
    public Text m_target;

    /// <summary>表記を取得するためのキー</summary>
    [SerializeField]
    public SystemTextMaster.SystemTextId m_textKey;

    [SerializeField]
    public int i_textKey;


    /// <summary>テキストを入れて置くだけのやつ</summary>
    [SerializeField]
    public string m_txtKeyInputHelper;

    protected void Start()
    {
        this.StartCoroutine( this._crtnWaitMasterDataLoad() );
    }

    private void OnEnable()
    {
        this.StartCoroutine( this._crtnWaitMasterDataLoad() );
    }

    private IEnumerator _crtnWaitMasterDataLoad()
    {
        // This loop waits only for m_textKey to be a defined member of SystemTextId, not for any
        // data to load. A key outside the enum keeps the coroutine polling every frame.
        while( !System.Enum.IsDefined( typeof( SystemTextMaster.SystemTextId ), m_textKey ) )
        {
            yield return 0;
        }

        // Falls back to the Text on the same GameObject when no target is set.
        if (m_target == null)
        {
            m_target = this.gameObject.GetComponent<Text>();
        }

        this._replaceText();

        this.enabled = false;
    }

    protected void _replaceText()
    {
        if (m_target != null)
        {
            string text = null;

            // Lookup exceptions are swallowed. Null or empty text keeps whatever the label already
            // shows.
            try
            {
                text = SystemTextMaster.GetText( m_textKey );
            }
            catch (System.Exception)
            {

            }

            if (text != null && !text.Equals( string.Empty ))
            {
                m_target.text = text;
            }
        }
    }
}
