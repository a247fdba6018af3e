/*
 * Turns the banner table's JSON text into recordList, one record per element of the top-level
 * array. MiniJSON hands back integers as long and fractions as double, so each field is cast from
 * those types. A missing key gives 0, or DateTime.MinValue for the two dates. Any failure while
 * reading a row is rethrown with the 1-based row count and the key being read, so a bad cell can
 * be found in the source data.
 */
using System.Collections.Generic;
using System;

public class AcMasterDataRotationBannerList : UnityEngine.ScriptableObject
{
	public List<AcMasterDataRotationBannerRecord>			recordList = new List<AcMasterDataRotationBannerRecord>();


	public AcMasterDataRotationBannerList()
	{
	}

	public void Clear()
	{
	}

	public void Dump()
	{
		foreach (AcMasterDataRotationBannerRecord site_swap_data_record in this.recordList)
		{
		}
	}

	public void LoadFromJson(string aJsonTxt)
	{
		// Reloading replaces the earlier records instead of appending to them.
		this.recordList.Clear();

		int line_count = 0;

		// The top level must be a JSON array whose elements are objects, because each element is
		// cast to IDictionary.
		System.Collections.IList data_list = (System.Collections.IList)MiniJSON.Json.Deserialize(aJsonTxt);
		foreach (System.Collections.IDictionary dic_obj in data_list)
		{
			line_count++;

			AcMasterDataRotationBannerRecord _record_ = new AcMasterDataRotationBannerRecord();
			// key_name is set before each field is read, so the catch block can report which
			// column failed.
			string key_name = string.Empty;
			try
			{
				key_name = "id";
				if(dic_obj.Contains(key_name)) { _record_.id = (int)((long)dic_obj[key_name]); } else { _record_.id = 0; }

				key_name = "area";
				if(dic_obj.Contains(key_name)) { _record_.area = (int)((long)dic_obj[key_name]); } else { _record_.area = 0; }

				key_name = "language";
				if(dic_obj.Contains(key_name)) { _record_.language = (int)((long)dic_obj[key_name]); } else { _record_.language = 0; }

				key_name = "start";
				// Dates are kept as DateTime.ToBinary longs so the record stays serializable.
				// StartDate and EndDate turn them back into DateTime values. DateTime.Parse reads
				// the text using the current culture.
				if(dic_obj.Contains(key_name)) { _record_.start = System.DateTime.Parse((string)dic_obj[key_name]).ToBinary(); } else { _record_.start = System.DateTime.MinValue.ToBinary(); }

				key_name = "end";
				if(dic_obj.Contains(key_name)) { _record_.end = System.DateTime.Parse((string)dic_obj[key_name]).ToBinary(); } else { _record_.end = System.DateTime.MinValue.ToBinary(); }

				key_name = "every";
				if(dic_obj.Contains(key_name)) { _record_.every = (int)((long)dic_obj[key_name]); } else { _record_.every = 0; }

				key_name = "forApple";
				if(dic_obj.Contains(key_name)) { _record_.for_apple = (int)((long)dic_obj[key_name]); } else { _record_.for_apple = 0; }

				key_name = "image";
				if(dic_obj.Contains(key_name)) { _record_.image = (int)((long)dic_obj[key_name]); } else { _record_.image = 0; }

				key_name = "linkType";
				if(dic_obj.Contains(key_name)) { _record_.link_type = (int)((long)dic_obj[key_name]); } else { _record_.link_type = 0; }

				key_name = "urlLink";
				if(dic_obj.Contains(key_name)) { _record_.url_link = (int)((long)dic_obj[key_name]); } else { _record_.url_link = 0; }

				key_name = "priority";
				// priority is cast from double, so in the JSON it needs a decimal part (for
				// example 2.0) for MiniJSON to return a double.
				if(dic_obj.Contains(key_name)) { _record_.priority = (float)((double)dic_obj[key_name]); } else { _record_.priority = 0; }

			}
			catch (Exception e)
			{
				// Example: a bad "end" value in the third element gives "line:3, column:end"
				// followed by the inner exception text.
				throw new Exception(string.Format("line:{0}, column:{1}\n{2}", line_count, key_name, e.ToString()));
			}

			// A record is added only after every one of its fields has parsed.
			this.recordList.Add(_record_);
		}
	}
}
