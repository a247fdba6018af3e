/// <summary>
/// プラットフォームログイン状況のデータ
/// saveに保存されないマスターが別にsaveを作る必要がある(SoR参照)
/// </summary>
public class AcHspData : Singleton<AcHspData>
{  
    /// <summary>
    /// Starts as Guest while an instance exists; LoadLoginType replaces it with the saved value.
    /// </summary>
    private EHspLoginType m_loginType = EHspLoginType.Guest;

    /// <summary>
    /// ログイン状況
    /// </summary>
    public static EHspLoginType LoginType
    {
        get
        {
            // Without an instance the getter reports None, and the setter drops the value.
            if (!IsInstanced())
            {
                return EHspLoginType.None;
            }
            return Instance.m_loginType;
        }
        set
        {
            if (!IsInstanced())
            {
                return;
            }
            Instance.m_loginType = value;
        }
    }

    /// <summary>
    /// インスタンスチェック
    /// </summary>
    /// <returns></returns>
    public static bool IsInstanced()
    {
        if (!Singleton<AcHspData>.IsValid)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 全部一括でロード
    /// </summary>
    public static void LoadAll()
    {
        if (!IsInstanced())
        {
            return;	// ロードするものもない
        }
        LoadLoginType();
    }

    /// <summary>
    /// ハードプラットフォームのログイン設定ロード
    /// </summary>
    public static EHspLoginType LoadLoginType()
    {
        if (!IsInstanced())
        {
            // Without an instance nothing is read from the save, and Error is returned.
            return EHspLoginType.Error;   // ロードするものもない
        }
        // The saved int is cast to the enum and replaces the value held in memory.
        Instance.m_loginType = (EHspLoginType)AcSave.LoadHspLoginType();
        return Instance.m_loginType;
    }

    /// <summary>
    /// ハードプラットフォームのログイン設定セーブ
    /// </summary>
	public static void SaveLoginType()
    {
        if (!IsInstanced())
        {
            return;
        }
        // Saves whatever value is currently held in memory, without reloading it first.
        AcSave.SaveHspLoginType((int)Instance.m_loginType);
    }

    /// <summary>
    /// ハードプラットフォームのログイン設定セーブ
    /// </summary>
    public static void SaveLoginType(EHspLoginType aLoginType)
    {
        if (!IsInstanced())
        {
            return;
        }
        // Sets through the property, then saves the resulting in-memory value.
        LoginType = aLoginType;
        AcSave.SaveHspLoginType((int)Instance.m_loginType);
    }

    /// <summary>
    /// データ存在確認
    /// </summary>
    /// <returns></returns>
    public static bool IsExistsHspLoginType()
    {
        if (!IsInstanced())
        {
            return false;
        }
        return AcSave.IsExistsHspLoginType();
    }

    /// <summary>
    /// guestでログイン済みかどうか
    /// </summary>
    /// <returns></returns>
    public static bool IsGuestLogin()
    {
        // Reloads from the save on every call instead of using the value held in memory. Without
        // an instance LoadLoginType returns Error, so this returns false.
        return (LoadLoginType() == EHspLoginType.Guest);
    }

    /// <summary>
    /// プラットフォームログイン状態設定削除(初心者ジャンプ設定項目をリセットする為)
    /// </summary>
    public static void ResetHspLoginType()
    {
        if (!IsInstanced())
        {
            return;
        }
        // Calls the save layer's reset only; m_loginType itself is not changed here.
        AcSave.ResetspLoginType();
    }
}
