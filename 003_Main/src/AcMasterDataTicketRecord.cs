/// <summary>
/// Serializable row of ticket master data. Image prefixes the image name with Icon/, and Plot joins
/// all five fields with " : ".
/// </summary>
[System.Serializable]
public class AcMasterDataTicketRecord
{

	public int    ticket_id;		//ticket_id
	public int    ticket_type;		//ticket_type
	public string image;		//image
	public int    txt_info;		//txt_info
	public int    display;		//display

	public AcMasterDataTicketRecord()
	{
	}
	
	public void Clear()
	{
	}

	public string Image(){ return "Icon/" + image; }

	public string Plot()
	{
		return LcUtility.AppendStringList(
			new string[]{
			ticket_id.ToString(),
			ticket_type.ToString(),
			image,
			txt_info.ToString(),
			display.ToString()
			}
			, " : "
			);
	}
}
