/// <summary>
/// Turns the text ids on a hero gacha record into display strings, looking each one up in the
/// GACHATEXT group through AcTextSetter.
/// </summary>
public static class AcMasterDataHeroGachaRecord_Extensions
{
    public static string name( this AcMasterDataHeroGachaRecord record )
    {
        // An id of 0 stands for no text, so the name, like each balloon, comes back empty and no
        // lookup is made.
        if( record.name_id == 0 )
        {
            return string.Empty;
        }

        return AcTextSetter.GetText( TEXT_GROUP_INDEX.GACHATEXT, record.name_id );
    }

    public static string balloon_1( this AcMasterDataHeroGachaRecord record )
    {
        if( record.balloon_1_id == 0 )
        {
            return string.Empty;
        }

        return AcTextSetter.GetText( TEXT_GROUP_INDEX.GACHATEXT, record.balloon_1_id );
    }

    public static string balloon_2( this AcMasterDataHeroGachaRecord record )
    {
        if( record.balloon_2_id == 0 )
        {
            return string.Empty;
        }

        return AcTextSetter.GetText( TEXT_GROUP_INDEX.GACHATEXT, record.balloon_2_id );
    }
}
