/*
 * Replaces a UI Text's content with a master-data string for a given group and key. It waits one
 * frame at a time until that group's text is ready, then writes the string and disables itself.
 * Start and OnEnable each start the wait, and the component also runs in the editor.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AcTextReplace : MonoBehaviour
{
    [SerializeField]
    public Text m_target; // 変更対象のテキスト.

    [SerializeField]
    public TEXT_GROUP_INDEX m_textGroupIndex; // テキスト

    [SerializeField]
    public int m_textKey; // 表記を変更するためのキー.

    [SerializeField]
    public string m_txtKeyInputHelper; // テキストそのものを入れて置くだけのやつ
	protected void Start()
	{
        StartCoroutine( _crtnWaitMasterDataLoad() );
	}

    void OnEnable()
    {
        StartCoroutine( _crtnWaitMasterDataLoad() );
    }

    IEnumerator _crtnWaitMasterDataLoad()
    {
        while( !AcMasterDataText.IsTextReady( m_textGroupIndex ) )
        {
            yield return 0;
        }

		// If no target is assigned, the Text on the same GameObject is used.
		if (m_target == null)
		{
			m_target = this.gameObject.GetComponent<Text>();
		}

		_replaceText();

        this.enabled = false;
    }

	protected void _replaceText()
	{
		if (m_target != null)
		{
			string text = null;

            // Any exception from the lookup is swallowed. A null or empty result leaves the
            // existing text unchanged.
            try
            {
                text = AcMasterDataText.GetText(m_textGroupIndex, m_textKey);
            }
            catch (System.Exception)
            {

            }

            if (text != null && !text.Equals(string.Empty))
			{
				m_target.text = text;
			}
		}
	}
}
