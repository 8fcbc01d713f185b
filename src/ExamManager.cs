/*
 * Runs a multiple-choice quiz: the questions for all lessons are parsed once from a text asset
 * into Lesson objects, then one lesson at a time is shown question by question on a fixed set of
 * answer buttons. Start must have run LoadQuestionData before LoadLesson, which resets score and
 * question state and draws the first question. OnAnwser colours the tapped button, scores it,
 * locks input through isBusy and starts the NextQuestion coroutine, which either advances after
 * two seconds or ends the lesson. A lesson is passed only when every question was answered
 * correctly; that shows the win popup and saves a flag that GameManager.Start checks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ExamManager : MonoBehaviour {

	public AC.Interaction homeButton;
	/// <summary>
	/// Set by the first instance that wakes; any later instance leaves the existing reference in
	/// place.
	/// </summary>
	public static ExamManager instance;
	public List<Lesson> lessons = new List<Lesson>();
	public TextAsset questionData;
	/// <summary>
	/// One-based, matching the question IDs that LoadQuestionData assigns from each question's
	/// position in its lesson.
	/// </summary>
	int currentQuestionID = 1;
	public Text questionDes;
	/// <summary>
	/// anwserButton, anwserShadow and anwserDes are indexed in parallel by answer position, and
	/// OnAnwser compares that index with Question.correctID, so the three arrays must list the
	/// answers in the same order.
	/// </summary>
	public Button[] anwserButton;
	public Image[] anwserShadow;
	public Text[] anwserDes;
	public Text lessonTitle, pointText, questionNo;
	public Image lessonAvatar;
	public Sprite[] avatars;
    public Sprite[] winAvatars;
	public GameObject infoPopupPrefab;
	public GameObject winPopup;
	public Image winAvatar;
	/// <summary>
	/// Count of correct answers in the current lesson; Reset sets it back to zero.
	/// </summary>
	int point;
	int currentLessonID;
	private bool isBusy;
	/// <summary>
	/// Handle of the win or lose sound, kept so Reset can stop it when a lesson is loaded again.
	/// </summary>
	private int soundID;
	// Use this for initialization
	void Awake () {
		if (instance == null) {
			instance = this;
		}
	}

    // Use this for initialization
    void Start () {
		winPopup.gameObject.SetActive (false);
		LoadQuestionData ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// id indexes both lessons and avatars, so the two lists must be in the same lesson order.
	/// </summary>
	public void LoadLesson(int id){
		currentLessonID = id;
		Reset ();
		lessonTitle.text = lessons [currentLessonID].lessonName;
		lessonAvatar.sprite = avatars [id];
	}

    public void LoadQuestionData()
    {
        // Lessons are separated by '$', questions by '#', and a question's text from its answers
        // by '@'; the first '#' part is the lesson name. For example "Fire#Q1@A@%B@C" gives lesson
        // "Fire" with question 1, whose answers are A, B (correct) and C.
        string[] f = questionData.text.Split('$');
        for (int i = 0; i < f.Length; i++)
        {
            string[] q = f[i].Split('#');
            Lesson les = new Lesson(q[0]);
            for (int x = 1; x < q.Length; x++)
            {
                string[] ans = q[x].Split('@');
                // Question IDs are the 1-based position of the question inside its lesson, so the
                // first question after the name gets ID 1.
                les.AddQuestion(x, ans[0]);
                for (int y = 1; y < ans.Length; y++)
                {
                    if (ans[y].Contains("%"))
                    {
                        // Only leading '%' characters are stripped; a '%' elsewhere still marks
                        // the answer correct but stays in its text.
                        les.AddAnswer(x, ans[y].TrimStart('%'), true);
                    }
                    else
                    {
                        les.AddAnswer(x, ans[y], false);
                    }
                }
            }
            lessons.Add(les);
        }
        Debug.Log("Load airport data complete ");
    }

    public void LoadQuestionUI()
    {
        SoundHandler.instance.PlaySound("Magical", false);
        // Shows progress such as "Question 3/10" from the lesson's questionNumber.
        questionNo.text = "Question " + currentQuestionID.ToString() + "/" + lessons[currentLessonID].questionNumber.ToString();
        foreach (Question q in lessons[currentLessonID].questions)
        {
            if (q.questionID == currentQuestionID)
            {
                questionDes.text = q.question;
                // Moves one randomly picked button to a random sibling position, so only the
                // on-screen order changes; the arrays keep their order, so answer i still belongs
                // to anwserButton[i]. Both picks are 0 to 3 and can match, leaving the order as it
                // was.
                int rand1 = Random.Range(0, 4);
                int rand2 = Random.Range(0, 4);
                anwserButton[rand1].transform.SetSiblingIndex(rand2);
                // Only as many buttons as the question has answers are switched on; all buttons
                // were hidden beforehand by Reset or NextQuestion. A question must not have more
                // answers than there are buttons.
                for (int i = 0; i < q.anwsers.Count; i++)
                {
                    anwserButton[i].gameObject.SetActive(true);
                    anwserDes[i].text = q.anwsers[i];
                }
            }

        }
    }

	/// <summary>
	/// Linear search by currentQuestionID; returns null when the lesson has no question with that
	/// ID.
	/// </summary>
	public Question GetCurrentQuestion(){
		foreach (Question q in lessons[currentLessonID].questions)
		{
			if (q.questionID == currentQuestionID)
			{
				return q;
			}
		}
		return null;
	}
    /// <summary>
    /// Returns the lesson to question 1 with zero score, hidden dark-blue buttons and input
    /// unlocked, stops any win or lose sound still playing, and then draws the first question.
    /// </summary>
    public void Reset()
    {
		SoundHandler.instance.StopSound (soundID);
		winPopup.gameObject.SetActive (false);
        currentQuestionID = 1;
		point = 0;
		// The score text stays blank until the first correct answer.
		pointText.text = string.Empty;
		questionNo.text = string.Empty;
		isBusy = false;
        for (int i = 0; i < anwserButton.Length; i++)
        {
            anwserButton[i].gameObject.SetActive(false);
            anwserButton[i].image.color = new Color(0, 0, 0.3f);
            anwserShadow[i].color = new Color(0, 0, 0.7f);
            
        }
        questionDes.text = string.Empty;
        for (int i = 0; i < anwserDes.Length; i++)
        {
            anwserDes[i].text = string.Empty;
        }
        LoadQuestionUI();
    }


    /// <summary>
    /// id is the answer's array index and is compared directly with correctID. The click sound
    /// plays even while locked, but isBusy then drops the tap, so only one answer per question is
    /// scored.
    /// </summary>
    public void OnAnwser(int id)
    {
		SoundHandler.instance.PlaySound ("Button",false);
		if (isBusy) {
			return;
		}
        if (GetCurrentQuestion().correctID == id)
        {
			SoundHandler.instance.PlaySound ("RightClick",false);
            anwserButton[id].image.color = new Color(0, 0.3f, 0);
            anwserShadow[id].color = new Color(0, 0.7f, 0);
			point ++;
		}else{
			SoundHandler.instance.PlaySound ("WrongClick",false);
			anwserButton[id].image.color = new Color(0.3f, 0,0);
			anwserShadow[id].color = new Color(0.7f, 0, 0);
		}
		// The lock is set before the coroutine starts, so taps during the two-second pause are
		// ignored; NextQuestion clears it when the next question is drawn.
		isBusy = true;
		StartCoroutine (NextQuestion ());
		// With zero points the score stays blank instead of showing 0.
		if (point > 0) {
			pointText.text = point.ToString ();
		}
	}
	IEnumerator NextQuestion(){
		// The question ID is incremented at once, then the coloured feedback stays visible for two
		// seconds before the buttons are hidden and recoloured. With 10 questions, answering
		// question 10 skips this branch.
		if (currentQuestionID < lessons [currentLessonID].questionNumber) {
			currentQuestionID ++;
			yield return new WaitForSeconds(2.0f);
			for (int i = 0; i < anwserButton.Length; i++)
			{
				anwserButton[i].gameObject.SetActive(false);
				anwserButton[i].image.color = new Color(0, 0, 0.3f);
				anwserShadow[i].color = new Color(0, 0, 0.7f);
			}
			isBusy = false;
			LoadQuestionUI ();
		} else if (point >= lessons [currentLessonID].questionNumber){
			soundID = SoundHandler.instance.PlaySound ("Fanfare Win", false);
			winPopup.gameObject.SetActive (true);
			winPopup.GetComponentInChildren<Animator> ().Play ("Popup_End_Lesson",0);
			winAvatar.sprite = winAvatars[currentLessonID];
            // The key uses the lesson index, for example "exam2" for lesson 2; GameManager.Start
            // shows lessonExams[2] when that key exists.
            ES2.Save<bool>(true, "exam" + currentLessonID.ToString());
        } else {
			soundID = SoundHandler.instance.PlaySound("Lose1", false);
			GameObject popup = Instantiate(infoPopupPrefab);
			popup.SetActive(true);
			// The popup starts at zero scale and is parented without keeping its world position
			// before its Popup component's Open is called.
			popup.transform.localScale = Vector3.zero;
			popup.transform.SetParent(this.transform,false);
			popup.GetComponent<Ricimi.Popup>().Open();
		}
    }
	public void HomeButton(){
		homeButton.Interact ();
	}
}
