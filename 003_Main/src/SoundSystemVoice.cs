/// <summary>System voices of the home screen; the clip name is the member name in lower case.</summary>
public enum SoundSystemVoice
{
	VO_SYS_MENU_WELCOME00,
}
