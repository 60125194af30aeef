/*
 * The role a pack view is registered under in the sale-off popup.
 */
namespace VellaDor.Zombie.UI
{
	public enum PackViewType
	{
		DetailPack,
		PreviewSlot1Pack,
		PreviewSlot2Pack
	}
}
