/*
 * Collects a lesson's questions and their answers, and marks the correct answer of each question
 * by its list index.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lesson {
	public int lessonID;
	public string lessonName;
	public int questionNumber;

	public List<Question> questions = new List<Question>();
	
	public Lesson(string n)
	{
		lessonName = n;
		questionNumber = 0;
	}
	
	public void AddQuestion(int qID, string q)
	{
		questions.Add(new Question(qID, q));
		
		questionNumber ++;
	}
	
	public void AddAnswer(int qID, string a, bool isCorrect)
	{
		foreach(Question _question in questions)
		{
			if(_question.questionID == qID)
			{
				if (isCorrect)
				{_question.correctID = _question.anwsers.Count;}
				_question.anwsers.Add(a);
			}
		}
	}	
}
