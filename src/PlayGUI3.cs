using UnityEngine;

public class PlayGUI3 : MonoBehaviour 
{
	public Transform[] transforms;
	public GUIContent[] GUIContents;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Draws one button per GUIContent inside a vertical box.
	/// </summary>
	void OnGUI()
	{		
		GUILayout.BeginVertical("box");
		{	
			for(int i = 0; i < GUIContents.Length; i++)
			{
				if(GUILayout.Button(GUIContents[i]))
				{
					for(var j = 0; j < transforms.Length; j++)
					{
						
					}
				}
			}
		}
		GUILayout.EndVertical();
	}
}
