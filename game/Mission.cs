/*
 * Builds tablero from the XML resource casillas_ plus the stored LangSuffix. Each casilla element
 * becomes a Casilla keyed by its index, with playerPos copied from the scene object
 * casilla_<index>, so the element order must match that numbering.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

public class Mission : MonoBehaviour
{
	public Hashtable tablero;
	public int casAmount;
	
	public Mission()
	{
		tablero = new Hashtable();
	}
	public void Start()
	{
		readXML();
	}
	
	public void readXML()
	{
		var xmlDoc = new XmlDocument();
		TextAsset ta = (TextAsset)Resources.Load("casillas_" + PlayerPrefs.GetString("LangSuffix"), typeof(TextAsset));
		xmlDoc.LoadXml(ta.text);
		var nlCasillas = xmlDoc.GetElementsByTagName("casilla");
		casAmount = nlCasillas.Count;
		
		
		//Recorremos el XML.
		for (var i = 0; i < casAmount; i++)
		
		{
			var childNL = nlCasillas.Item(i).ChildNodes;
			var cas = new Casilla();
			cas.id = i;
			//Parseamos el XML.
			foreach (XmlNode xn in childNL)
			{
				if ("nombre".Equals(xn.Name))
				{
					cas.nombre = xn.InnerText;
					continue;
				}
				
				if ("texto".Equals(xn.Name))
				{
					// Each pass halves a run of spaces (rounding up), so after four passes runs of
					// up to 16 spaces become one and longer runs keep extras.
					cas.text = xn.InnerText.Replace("  "," ").Replace("  "," ").Replace("  "," ").Replace("  "," ");
					continue;
				}
				
				if ("type".Equals(xn.Name))
				{
					// Non-numeric text here makes int.Parse throw, which stops the rest of the
					// load.
					cas.type = int.Parse(xn.InnerText);
					continue;
				}
				if ("texto-minijuego".Equals(xn.Name))
				{
				    cas.minigameText = xn.InnerText;
				    continue;
				}
				if ("minigame".Equals(xn.Name))
				{
					cas.minigame = int.Parse(xn.InnerText);
					continue;
				}
				
				if ("teleport".Equals(xn.Name)) {
				    cas.teleportTo = int.Parse(xn.InnerText);
				    continue;
				}
				
				
			}
			
			
			//Obtenemos los datos del tablero interactivo.
			//Construimos una casilla y la aniadimos al hashtable.
			cas.playerPos = GameObject.Find("casilla_" + cas.id).transform.position;
			tablero[i] = cas;
		}
		
	}
}
