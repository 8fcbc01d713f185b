/*
 * Drives the Exam scene through Play's helpers and checks ExamManager and SoundHandler from the
 * outside: a lesson's questions, scoring and timing, the win and loss endings, how question data
 * is parsed, and when sounds end. Each test loads the scene afresh and advances time only through
 * Play.Frames, so every timing check is in seconds of simulated frames.
 */
using UnityEngine;
using Xunit;

// A lesson's exam and its sounds.
public class ExamTests
{
    [Fact]
    public void ALessonShowsItsQuestionsOneAfterAnother()
    {
        Play.Load("Exam");
        ExamManager exam = ExamManager.instance;
        exam.LoadLesson(1);
        Assert.Equal("Sơ cứu", Play.Text("LessonTitle"));
        Assert.Equal("Avatar1", exam.lessonAvatar.sprite.name);
        Assert.Equal("Question 1/3", Play.Text("QuestionNo"));
        Assert.Equal("Khi bị bỏng nhẹ, em nên làm gì?", Play.Text("Question"));
        Assert.Equal("Xả nước mát lên vết bỏng", Play.Text("AnswerText1"));
        Assert.False(exam.anwserButton[3].gameObject.activeSelf);

        // Only the first tap counts: the point stays 1, and button 0 keeps the color that button 1
        // returns to on the next question.
        exam.OnAnwser(1);
        exam.OnAnwser(0);
        Assert.Equal(new Color(0, 0.3f, 0), exam.anwserButton[1].image.color);
        Assert.Equal(new Color(0, 0, 0.3f), exam.anwserButton[0].image.color);
        Assert.Equal("1", Play.Text("Point"));
        // The next question comes between 1.9 and 2.1 seconds after an answer, which is why the
        // Answer helper below waits 2.1 seconds.
        Play.Frames(1.9f);
        Assert.Equal("Question 1/3", Play.Text("QuestionNo"));
        Play.Frames(0.2f);
        Assert.Equal("Question 2/3", Play.Text("QuestionNo"));
        Assert.Equal("Khi bị chảy máu cam, em nên làm gì?", Play.Text("Question"));
        Assert.Equal(new Color(0, 0, 0.3f), exam.anwserButton[1].image.color);

        exam.OnAnwser(0);
        Assert.Equal(new Color(0.3f, 0, 0), exam.anwserButton[0].image.color);
        Assert.Equal(new Color(0.7f, 0, 0), exam.anwserShadow[0].color);
        Assert.Equal("1", Play.Text("Point"));

        exam.HomeButton();
        Play.Frames(Host.Frame);
        Assert.NotNull(Play.Find("GameManager"));
    }

    static void Answer(ExamManager exam, params bool[] right)
    {
        foreach (bool r in right)
        {
            Question question = exam.GetCurrentQuestion();
            // A wrong pick is the next answer round the list. For example, correctID 2 of 3
            // answers gives (2 + 1) % 3 = 0, which differs from the right answer whenever there
            // are at least two answers.
            exam.OnAnwser(r ? question.correctID : (question.correctID + 1) % question.anwsers.Count);
            Play.Frames(2.1f);
        }
    }

    [Fact]
    public void EveryAnswerRightWinsTheLessonAndTheMenuShowsItsBadge()
    {
        Play.Load("Exam");
        ExamManager exam = ExamManager.instance;
        exam.LoadLesson(2);
        Answer(exam, true, true, true);
        Assert.True(exam.winPopup.activeSelf);
        Assert.Equal(1, Play.Count("Animator WinPopupAnimation plays Popup_End_Lesson"));
        Assert.Equal("WinAvatar2", exam.winAvatar.sprite.name);
        Play.MainMenu(false);
        Assert.True(GameManager.Instance.lessonExams[2].gameObject.activeSelf);
    }

    [Fact]
    public void AWrongAnswerEndsTheLessonWithTheInfoPopup()
    {
        Play.Load("Exam");
        ExamManager exam = ExamManager.instance;
        exam.LoadLesson(0);
        Answer(exam, true, false, true);
        Assert.False(exam.winPopup.activeSelf);
        Assert.Equal(Vector3.one, exam.transform.FindChild("InfoPopup(Clone)").localScale);
        Assert.False(ES2.Exists("exam0"));
    }

    [Fact]
    public void QuestionDataMarksTheLastFlaggedAnswerRight()
    {
        Play.Load("Exam");
        ExamManager exam = ExamManager.instance;
        exam.lessons.Clear();
        // Lessons split on $, a lesson's name splits from its questions on #, a question's text
        // splits from its answers on @, and % flags an answer. In Q1 both a and c are flagged and
        // c (index 2) wins, while R flags none and gets 0.
        exam.questionData = new TextAsset("L#Q1@%a@b@%c#Q2@x@%y$M#R@s@t");
        exam.LoadQuestionData();
        Assert.Equal(2, exam.lessons.Count);
        Assert.Equal(2, exam.lessons[0].questionNumber);
        Assert.Equal(new[] { "a", "b", "c" }, exam.lessons[0].questions[0].anwsers);
        Assert.Equal(2, exam.lessons[0].questions[0].correctID);
        Assert.Equal(1, exam.lessons[0].questions[1].correctID);
        Assert.Equal("M", exam.lessons[1].lessonName);
        Assert.Equal(0, exam.lessons[1].questions[0].correctID);
    }

    [Fact]
    public void SoundsEndWithTheirClipOrWhenStopped()
    {
        Play.Load("Exam");
        SoundHandler sounds = SoundHandler.instance;
        Assert.Equal("Theme", sounds.audioMusic.clip.name);
        Assert.True(sounds.audioMusic.loop && sounds.audioMusic.isPlaying);

        int button = sounds.PlaySound("Button", false);
        // Ids count up from 1 in call order. After 0.3 s the one-shot Button sound has ended and
        // left the list, while the looping Magical sound stays until StopSound, which also
        // destroys its object.
        int magical = sounds.PlaySound("Magical", true);
        Assert.Equal(1, button);
        Assert.Equal(2, magical);
        Play.Frames(0.3f);
        Sound left = Assert.Single(sounds.audioSounds);
        Assert.Equal(magical, left.soundID);
        Assert.True(left.GetComponent<AudioSource>().isPlaying);
        sounds.StopSound(magical);
        Assert.Empty(sounds.audioSounds);
        Assert.Null(Play.Find("Sound(Clone)"));
    }
}
