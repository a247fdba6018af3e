/*
 * Turns a JSON array of ticket objects into AcMasterDataTicketRecord entries kept in recordList.
 * LoadFromJson empties the list and refills it from the text on each call, and Dump logs every
 * record through AcDebug.
 */
using System;
using UnityEngine;
using UniRx;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// JSONからの変換完了データを持つためのScriptableObject.
/// </summary>
public class AcMasterDataTicketList : ScriptableObject
{
	/// <summary>
	/// チケットマスターデータのリスト.
	/// </summary>
	public List<AcMasterDataTicketRecord> recordList = new List<AcMasterDataTicketRecord>();

	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AcMasterDataTicketList()
	{
	}


	/// <summary>
	/// クリア.
	/// </summary>
	public void Clear()
	{
	}
	
	
	/// <summary>
	/// ダンプ.
	/// </summary>
	public void Dump()
	{
		foreach( AcMasterDataTicketRecord record in this.recordList )
		{
			AcDebug.Log( record.ToString() );
		}
	}
	
	
	/// <summary>
	/// JSONテキストからデータを構築.
	/// </summary>
	public void LoadFromJson( string aJsonTxt )
	{
		this.recordList.Clear();

		int line = 0;
		// MiniJSON gives the top level as an IList of IDictionary objects and whole numbers as
		// long, hence the (int)(long) casts below; a top level that is not an array, or an element
		// that is not an object, throws here.
		var	jsonArray = (IList)Json.Deserialize( aJsonTxt );
		foreach( IDictionary json in jsonArray )
		{
			// One-based element number, used only in the error message.
			line++;
			var record = new AcMasterDataTicketRecord();

			// key tracks the field being read so a failure can name it. A missing key falls back
			// to 0 or an empty string, but a present key holding the wrong type throws.
			string	key = string.Empty;
			try
			{
				key = "ticketId";
				if ( json.Contains( key ) )
				{
					record.ticket_id = (int)((long)json[key]);
				}
				else
				{
					record.ticket_id = 0;
				}

				key = "ticketType";
				if ( json.Contains( key ) )
				{
					record.ticket_type = (int)((long)json[key]);
				}
				else
				{
					record.ticket_type = 0;
				}

				key = "image";
				if ( json.Contains( key ) )
				{
					record.image = (string)json[key];
				}
				else
				{
					record.image = string.Empty;
				}

				key = "txtInfo";
				if ( json.Contains( key ) )
				{
					record.txt_info = (int)((long)json[key]);
				}
				else
				{
					record.txt_info = 0;
				}

				key = "display";
				if ( json.Contains( key ) )
				{
					record.display = (int)((long)json[key]);
				}
				else
				{
					record.display = 0;
				}
			}
			catch( Exception e )
			{
				// Rethrows as, for example, "line:3, column:ticketType" followed by the original
				// exception; records parsed before the failing one stay in recordList.
				throw new Exception( string.Format( "line:{0}, column:{1}\n{2}", line.ToString(), key, e.ToString() ) );
			}

			this.recordList.Add(record);
		}
	}
}
