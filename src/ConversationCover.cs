/*
 * Shows one set of dialogue options and highlights one answer by hiding the cover over it. OnCover
 * and CoverQuestion hide all option objects, show the three at the given index and set isCover,
 * which gates CoverAnswer. StopCover clears the flag and lifts every cover. cover and texts are
 * parallel arrays. A highlight first covers every entry and turns its text black, then uncovers
 * the chosen entry and turns its text red.
 */
using UnityEngine;
using ES2Types;
using AC;

using UnityEngine.UI;

public class ConversationCover : MonoBehaviour 
{
	public GameObject[] Option1;
	public GameObject[] Option2;
	public GameObject[] Option3;
	public GameObject[] cover;
	public Text[] texts;
	public bool isCover;
	public int question;

	public void OnCover(int id)
	{
		OffTask();
		OnTask(id);
		isCover = true;
	}

	public void CoverQuestion(int question)
	{
		isCover = true;
		OffTask();
		OnTask(question);
	}

	public void CoverAnswer(int answer)
	{
		if(isCover)
		{
			// answer is 1-based, so answer 1 uncovers cover[0] and reddens texts[0].
			answer--;
			for(int i = 0; i < cover.Length; i++)
			{
				cover[i].gameObject.SetActive(true);
				texts[i].color = Color.black;
			}
			
			cover[answer].gameObject.SetActive(false);
			texts[answer].color = Color.red;
		}

	}

	public void StopCover()
	{
		isCover = false;
		OnAll();
	}

	public void OnTask(int id)
	{
		if (Option1[id] != null)
		{
			Option1[id].SetActive(true);
		}
		
		if (Option2[id] != null)
		{
			Option2[id].SetActive(true);
		}
		
		if (Option3[id] != null)
		{
			Option3[id].SetActive(true);
		}
		
	}
	
	public void OffTask()
	{
		// The loop runs over Option1.Length, so Option2 and Option3 need at least as many entries;
		// null slots are skipped.
		for(int i = 0; i < Option1.Length; i++)
		{		
			if (Option1[i] != null)
			{
				Option1[i].SetActive(false);
			}
			
			if (Option2[i] != null)
			{
				Option2[i].SetActive(false);
			}
			
			if (Option3[i] != null)
			{
				Option3[i].SetActive(false);
			}			
		}
	}
	
	/// <summary>
	/// This is the same highlight as CoverAnswer, but with a 0-based id and no isCover check.
	/// </summary>
	public void TextCover(int id)
	{
		for(int i = 0; i < cover.Length; i++)
		{
			cover[i].gameObject.SetActive(true);
			texts[i].color = Color.black;
		}
		
		cover[id].gameObject.SetActive(false);
		texts[id].color = Color.red;
	}
	
	public void OnAll()
	{
		for(int i = 0; i < cover.Length; i++)
		{
			cover[i].gameObject.SetActive(false);
			texts[i].color = Color.black;
		}
	}
}
