/*
 * Builds a pixel-art thumbnail from level XML. The counts of line and column elements size a
 * texture. Each colors element lists grid cells as comma-separated indices, and each listed cell
 * is filled with that element's r, g, b colour as a block of pixelSize texels. The XML comes from
 * a Resources asset chosen by index, from a string, or from a ready document. setDensity must be
 * called before drawing to change the block size, and the size getters are meaningful only after
 * drawTexture.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Globalization;

public class PaintThumbnail : MonoBehaviour 
{
	int numberOfLines;
	int numberOfColumns;

    /// <summary>
    /// Side in texels of one grid cell; drawTexture also uses it for the object's scale.
    /// </summary>
    int pixelSize = 20;
    
	// Use this for initialization
	void Start () 
	{

    }

	public void init(int pIndex)
	{
		TextAsset aTextAsset = (TextAsset)Resources.Load("Levels/level_" + pIndex, typeof(TextAsset));
		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver keeps external entities from being fetched while parsing.
		xmlDoc.XmlResolver = null;
    
		// A missing asset leaves the thumbnail undrawn and the counts unchanged.
		if(aTextAsset!=null)
		{
			xmlDoc.LoadXml(aTextAsset.text);
			drawTexture(xmlDoc);
		}


    }
	public void init(string pXmlText)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;


        StringReader textReader = new StringReader(pXmlText);
        // One character is read and dropped before the rest of the text is parsed.
        textReader.Read();
		try
		{        
            xmlDoc.LoadXml(textReader.ReadToEnd());
		    drawTexture(xmlDoc);
            textReader.Close();
		}
		catch(XmlException)
		{
            // On malformed XML, the current week is reset to 0 only when a TuesdayLevelSelection
            // is in the scene.
            TuesdayLevelSelection aLevelSelection = FindObjectOfType(typeof(TuesdayLevelSelection)) as TuesdayLevelSelection;
            if (aLevelSelection != null)
            {
                PlayerInfo.Instance.setCurrentWeek(0);
            }
		}
    }

    public void init(XmlDocument pXmlDoc)
    {
        drawTexture(pXmlDoc);
    }

    public void setDensity(int pDensity)
    {
        pixelSize = pDensity; 
    }

	public int getLineNumber()
	{
		return numberOfLines;
	}
	
	public int getColumnNumber()
	{
		return numberOfColumns;
	}

	public int getHeight()
	{
		return numberOfLines * pixelSize;
	}

	public int getWidth()
	{
		return numberOfColumns * pixelSize;
	}

	public void drawTexture(XmlDocument xmlDoc)
	{
		XmlNodeList colors = xmlDoc.SelectNodes("//colors");
		
		XmlNamedNodeMap nodeAttR;
	   	
		
		// Declared outside the loop, so a colors element that lacks an attribute reuses the
		// previous element's value for it.
		float red = 0.0f;
		float green = 0.0f;
		float blue = 0.0f;
		
		numberOfLines = xmlDoc.SelectNodes("//line").Count;
		numberOfColumns = xmlDoc.SelectNodes("//column").Count;

		Texture2D texture = new Texture2D(numberOfColumns*pixelSize, numberOfLines*pixelSize, TextureFormat.ARGB32, false);


	
		
		foreach (XmlNode colorNode in colors)
		{
			nodeAttR = colorNode.Attributes;

			foreach (XmlNode att in nodeAttR)
			{
				if (att.Name == "r")
				{
					red = float.Parse(att.Value, CultureInfo.InvariantCulture);
				}
				else if (att.Name == "g")
				{
					green = float.Parse(att.Value, CultureInfo.InvariantCulture);
				}
				else if (att.Name == "b")
				{
					blue = float.Parse(att.Value, CultureInfo.InvariantCulture);
				}
			}
			Color aPixelColor = new Color(red, green, blue);

			while ( colorNode.InnerText!=string.Empty)
			{
                int lenght = colorNode.InnerText.IndexOf(",");
				
				int lCellIndex;

                if (lenght >= 0)
                {
                    lCellIndex = int.Parse(colorNode.InnerText.Substring(0, lenght));
                    colorNode.InnerText = colorNode.InnerText.Substring(lenght + 1);
                }
                else
                {
                    lCellIndex = int.Parse(colorNode.InnerText);
                    colorNode.InnerText = string.Empty;
                }

				// Integer division already floors non-negative indices.
				int lLineNumber = Mathf.FloorToInt(lCellIndex/numberOfColumns);
				
				int lColumnNumber = lCellIndex%numberOfColumns;
                
                
				colorThisPixel(lLineNumber, lColumnNumber, aPixelColor, ref texture);

			}     
		}

		
		texture.Apply();
		GetComponent<Renderer>().material.mainTexture = texture;
		// The y scale is negated, which mirrors the texture vertically on the object.
		transform.localScale = new Vector3(numberOfColumns*pixelSize, -numberOfLines*pixelSize, transform.localScale.z);
	}

	void colorThisPixel(int pLine, int pColumn, Color pColor, ref Texture2D pTexture)
    {
        for (short i = 0; i < pixelSize; ++i)
            for (short j = 0; j < pixelSize; ++j)
            {
                // Cell (line, column) covers the pixelSize-square block starting at texel
                // (column*pixelSize, line*pixelSize).
                pTexture.SetPixel(pColumn * pixelSize + i, pLine * pixelSize + j, pColor);
            }
    }

	// Update is called once per frame
	void Update () 
	{
	
	}
}
