/// <summary>
/// Season menu button; year is only stored here.
/// </summary>
public class ButtonMenuTuesdaySeason : Button 
{
	public int year;
}
