/*
 * Binds PhraseSlotComponent rows to PhraseSlotItem data through the NomalListPanel base and adds
 * nothing of its own.
 */
using UnityEngine;
using Main.Common;

namespace Main.Account.Phrase
{
	public class PhraseSlot : NomalListPanel<PhraseSlotComponent, PhraseSlotItem>
	{
	}
}
