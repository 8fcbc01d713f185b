/*
 * Holds one quiz question: its id, its text, its answer strings and the index of the correct
 * answer in that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Question{
	public int questionID;
	public string question;
	public int correctID;
	public List<string> anwsers = new List<string>();
	
	public Question(int qID, string q)
	{
		questionID = qID;
		question = q;
	}
}
