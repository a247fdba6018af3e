/// <summary>
/// Load state of a master table: NONE (nothing loaded), LOADING (load running), LOADED (asset read,
/// not yet handed over), COMPLETE (ready to read).
/// </summary>
public enum EMasterDataLoadState
{
	NONE = 0,
	LOADING,
	LOADED,
	COMPLETE,
}
