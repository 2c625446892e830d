/// <summary>
/// Toggle button whose exSprite switches between the atlas frame named spriteName and spriteName
/// plus "On" as the base Button changes its active state.
/// </summary>
public class BtHypothese : Button 
{
	public string spriteName;

	protected override void changeActiveColor()
	{
		exSprite component = base.GetComponent<exSprite>();
		if (this.isActive)
		{
			component.SetSprite(component.atlas, component.atlas.GetIndexByName(this.spriteName + "On"), false);
		}
		else
		{
			component.SetSprite(component.atlas, component.atlas.GetIndexByName(this.spriteName), false);
		}
	}
}
