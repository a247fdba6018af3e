/*
 * Lets the player type a fixed-length numeric room ID on an on-screen keypad, then opens the arena
 * room view or the custom room view after writing that ID into the shared main arguments. Digits
 * are kept in a queue that is pre-filled with empty strings. Each key press drops the oldest entry
 * and appends the new digit, so the shown digits shift left. BeforeDisplay resets the queue,
 * optionally pre-fills it from TmpRoomId, and shows the audience submit button only outside arena
 * mode. SetRoomId redraws the four digit texts and enables submitting once no slot is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;
using Extensions;
using System.Linq;
using Main.Common;

namespace Main.Battle.Common
{
	public class BattleRoomIdView : Main.Common.MainContentView
	{
		[SerializeField]
		private Text txtRoomId0;
		[SerializeField]
		private Text txtRoomId1;
		[SerializeField]
		private Text txtRoomId2;
		[SerializeField]
		private Text txtRoomId3;
		[SerializeField]
		private Button btnInput0;
		[SerializeField]
		private Button btnInput1;
		[SerializeField]
		private Button btnInput2;
		[SerializeField]
		private Button btnInput3;
		[SerializeField]
		private Button btnInput4;
		[SerializeField]
		private Button btnInput5;
		[SerializeField]
		private Button btnInput6;
		[SerializeField]
		private Button btnInput7;
		[SerializeField]
		private Button btnInput8;
		[SerializeField]
		private Button btnInput9;
		[SerializeField]
		private Button btnClear;
		[SerializeField]
		private Button btnSubmit;
		[SerializeField]
		private Button btnSubmitAsAudience;

		[SerializeField]
		private Main.Battle.Rank.ArenaRoomView arenaRoomView;
		[SerializeField]
		private Main.Battle.Custom.CustomRoomView custoRoomView;

		/// <summary>
		/// -1 means there is no preset room ID; BeforeDisplay consumes the preset and resets it to
		/// -1, so a preset applies to one display only.
		/// </summary>
		private int tmpRoomId = -1;
		public int TmpRoomId { set { tmpRoomId = value; } }

		/// <summary>
		/// After Clear this holds BATTLE_ID_DIGITS entries, and InputNo keeps that count; empty
		/// strings mark unfilled slots, and the head is the leftmost shown digit.
		/// </summary>
		Queue<string> inputRoomId = new Queue<string>();

		public override bool UseMainArgs()
		{
			return true;
		}

		protected override void Start()
		{
			base.Start();

			btnInput0.OnClickAsObservable().Subscribe((_)=>
				{
					InputNo("0");
				});
			btnInput1.OnClickAsObservable().Subscribe((_)=>
				{
					InputNo("1");
				});
			btnInput2.OnClickAsObservable().Subscribe((_)=>
				{
					InputNo("2");
				});
			btnInput3.OnClickAsObservable().Subscribe((_)=>
				{
					InputNo("3");
				});
			btnInput4.OnClickAsObservable().Subscribe((_)=>
				{
					InputNo("4");
				});
			btnInput5.OnClickAsObservable().Subscribe((_)=>
				{
					InputNo("5");
				});
			btnInput6.OnClickAsObservable().Subscribe((_)=>
				{
					InputNo("6");
				});
			btnInput7.OnClickAsObservable().Subscribe((_)=>
				{
					InputNo("7");
				});
			btnInput8.OnClickAsObservable().Subscribe((_)=>
				{
					InputNo("8");
				});
			btnInput9.OnClickAsObservable().Subscribe((_)=>
				{
					InputNo("9");
				});
			// Clear refills the queue with empty slots, so SetRoomId blanks every digit and
			// disables submit.
			btnClear.OnClickAsObservable().Subscribe((_)=>
				{
					Clear();
					SetRoomId();
				});
			btnSubmit.OnClickAsObservable().Subscribe((_)=>
				{
					// Empty slots add nothing to the text, so a queue of "", "", "4", "7" yields
					// "47", which fails the length check below.
					var text = inputRoomId.Aggregate((f,b)=>{return f+b;});

					int result;
					var isNum = int.TryParse(text, out result);

					// The text must have exactly the required digit count and must parse as a
					// number; with four digits, "0042" passes and gives 42.
					if(text.Length == AcMasterDataUtility.BATTLE_ID_DIGITS){
						if (isNum)
						{
							// In arena mode only the ID is set; in custom mode the
							// join-as-audience flag is also set, and that flag is what separates
							// this button from the audience button.
							if(Singleton<MainControl>.Instance.Args().BattleViewMode == Main.Common.BattleViewMode.ARENA)
							{
								Singleton<MainControl>.Instance.Args().ArenaRoomId = result;
								arenaRoomView.Show();
							}
							else
							{
								Singleton<MainControl>.Instance.Args().CustomRoomId = result;
								Singleton<MainControl>.Instance.Args().JoinRoomAsAudience = false;
								custoRoomView.Show();
							}
						}
					}
				});
			// Same flow as the normal submit, except that custom mode sets JoinRoomAsAudience to
			// true.
			btnSubmitAsAudience.OnClickAsObservable().Subscribe((_)=>
				{
					var text = inputRoomId.Aggregate((f,b)=>{return f+b;});

					int result;
					var isNum = int.TryParse(text, out result);

					if(text.Length == AcMasterDataUtility.BATTLE_ID_DIGITS){
						if (isNum)
						{
							if(Singleton<MainControl>.Instance.Args().BattleViewMode == Main.Common.BattleViewMode.ARENA)
							{
								Singleton<MainControl>.Instance.Args().ArenaRoomId = result;
								arenaRoomView.Show();
							}
							else
							{
								Singleton<MainControl>.Instance.Args().CustomRoomId = result;
								Singleton<MainControl>.Instance.Args().JoinRoomAsAudience = true;
								custoRoomView.Show();
							}
						}
					}
				});

			// Hidden at start; BeforeDisplay decides its visibility for each battle mode.
			btnSubmitAsAudience.gameObject.SetActive(false);
		}

		public override IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview)
		{
			Clear();
			// Each character of the formatted preset goes through InputNo, so the slots fill
			// exactly as key presses would.
			if(tmpRoomId != -1){
				var roomIdString = StringBufferTemporary.Sbt.ToString(tmpRoomId, 4);
				for(int i = 0; i < roomIdString.Length; i++){
					InputNo(roomIdString[i].ToString());
				}
				tmpRoomId = -1;
			}
			if(Singleton<MainControl>.Instance.Args().BattleViewMode == Main.Common.BattleViewMode.ARENA)
			{
				btnSubmitAsAudience.gameObject.SetActive(false);
			}else{
				btnSubmitAsAudience.gameObject.SetActive(true);
			}

			SetRoomId();

			return base.BeforeDisplay(preview);
		}

		void Clear()
		{
			inputRoomId.Clear();
			for(int i = 0; i < AcMasterDataUtility.BATTLE_ID_DIGITS; i++)
			{
				inputRoomId.Enqueue(string.Empty);
			}

		}

		void SetRoomId()
		{
			// Queue positions 0 to 3 map to the four text fields; any position beyond 3 is not
			// shown.
			inputRoomId.ForEachIdx((id, i ) =>
				{
					if(i == 0){
						txtRoomId0.text = id;
					}else if(i == 1){
						txtRoomId1.text = id;
					}else if(i == 2){
						txtRoomId2.text = id;
					}else if(i == 3){
						txtRoomId3.text = id;
					}
				});

			// Disabling the Button component stops clicks until every slot holds a digit; the
			// audience button is only updated in custom mode, the only mode where it is shown.
			btnSubmit.enabled = inputRoomId.Contains(string.Empty) == false;
			if(Singleton<MainControl>.Instance.Args().BattleViewMode == Main.Common.BattleViewMode.CUSTOM){
				btnSubmitAsAudience.enabled = inputRoomId.Contains(string.Empty) == false;
			}
		}

		void InputNo(string no)
		{
			// Dequeuing when full keeps the length fixed; with four digits, pressing 1, 2, 3, 4, 5
			// leaves "2", "3", "4", "5".
			if(inputRoomId.Count >= AcMasterDataUtility.BATTLE_ID_DIGITS)
			{
				inputRoomId.Dequeue();
			}
			inputRoomId.Enqueue(no);
			SetRoomId();
		}
	}
}
