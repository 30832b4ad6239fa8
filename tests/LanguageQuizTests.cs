/*
 * Checks the language system and the quiz. The language system rewrites Text labels from the
 * Languages resource and keeps the chosen language in the database. The quiz draws questions from
 * the QuestionList resource and spreads their answers over three shuffled buttons. Both tests wire
 * every field while the root is still inactive, then activate it and step once so the components
 * start with their references in place.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Ralleria;
using Ralleria;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageQuizTests : TestBase
{
    /// <summary>
    /// The root is left inactive here, so callers can add their labels before activating it.
    /// </summary>
    static LanguageSystem Language(GameObject root)
    {
        var language = root.AddComponent<LanguageSystem>();
        language.LanguageDataText = Resources.Load<TextAsset>("Languages");
        return language;
    }

    [Fact]
    public void SceneTextsFollowTheChosenLanguageAndUnknownTextsStay()
    {
        // The language is stored before activation, so the start-up pass already translates to
        // Turkish.
        Database.Instance.Lang = (int)LanguageSystem.Language.Turkish;
        var root = Obj("Canvas");
        var language = Language(root);
        var play = Obj<Text>("Play", root);
        play.text = "Play";
        var name = Obj<Text>("Name", root);
        // This text has no entry in the language data and must come through every change
        // untouched.
        name.text = "Driver 7";
        root.SetActive(true);
        // One step runs the start-up pass over every Text already under the root.
        UnityHost.Step();
        Assert.Equal("Oyna", play.text);

        // The switch retranslates the existing labels and writes the new index back to
        // Database.Instance.Lang.
        language.ChangeLanguage((int)LanguageSystem.Language.German);
        var label = Obj<Text>("Label", root);
        // A label made after the switch is translated through the extension method from the key it
        // is given, not from its current text.
        label.localizedText("Missions");
        Assert.Equal(("Spielen", "Missionen", "Driver 7"), (play.text, label.text, name.text));
        Assert.Equal((int)LanguageSystem.Language.German, Database.Instance.Lang);
        // An unknown key comes back as it was given.
        Assert.Equal("No such text", language.GetString("No such text"));
    }

    /// <summary>
    /// The three answer arrays are filled in step, so index i names the same slot in each: a button
    /// with its own text and image child.
    /// </summary>
    static TestingSystem Quiz(out QuestionObject question)
    {
        var root = Obj("Quiz");
        root.AddComponent<Core>();
        root.AddComponent<AnalyticsManager>();
        Language(root);
        var quiz = root.AddComponent<TestingSystem>();
        quiz.QuestionL = Resources.Load<QuestionList>("QuestionList");
        quiz.CurrentQuestionText = Obj<Text>("Number", root);
        question = quiz.CurrentQuestion = Obj<QuestionObject>("Question", root);
        question.QuestionText = Obj<Text>("Text", question.gameObject);
        question.QuestionImage = Obj<Image>("Image", question.gameObject);
        question.AnswerButton = new Button[3];
        question.AnswerText = new Text[3];
        question.AnswerImage = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            var answer = Obj("Answer" + i, question.gameObject);
            answer.AddComponent<Image>();
            question.AnswerButton[i] = answer.AddComponent<Button>();
            question.AnswerText[i] = Obj<Text>("Text", answer);
            question.AnswerImage[i] = Obj<Image>("Image", answer);
        }
        root.SetActive(true);
        UnityHost.Step();
        return quiz;
    }

    [Fact]
    public void FiveQuestionTestDrawsShufflesAnswersAndCompletes()
    {
        var quiz = Quiz(out var question);
        // Counters for correct, wrong, completed and completed-five, in that order.
        var raised = new int[4];
        quiz.OnCorrect.AddListener(() => raised[0]++);
        quiz.OnWrong.AddListener(() => raised[1]++);
        quiz.OnCompleted.AddListener(() => raised[2]++);
        quiz.OnCompleted5.AddListener(() => raised[3]++);
        var asked = new HashSet<string>();

        quiz.StartTest(5);
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(i + 1 + " / 5", quiz.CurrentQuestionText.text);
            asked.Add(question.QuestionText.text);
            // The shown answers must be the question's answers in some order, so both sides are
            // sorted before comparing.
            Assert.Equal(question.question.Answers.Select(a => a.Str).OrderBy(s => s), question.AnswerText.Select(t => t.text).OrderBy(s => s));
            // Answers[0] is the right answer; because the slots are shuffled, its slot is found by
            // its text.
            int right = System.Array.FindIndex(question.AnswerText, t => t.text == question.question.Answers[0].Str);
            // The fifth answer picks the next slot over, (right + 1) % 3, so exactly one answer is
            // wrong; for example right = 2 picks slot 0.
            question.AnswerButton[i == 4 ? (right + 1) % 3 : right].onClick.Invoke();
            // After any choice the right button is locked and coloured, even when another button
            // was pressed.
            Assert.False(question.AnswerButton[right].interactable);
            Assert.Equal(question.CorrectAnswerColor, question.AnswerButton[right].image.color);
            UnityHost.Run(3.1f);
            // There is no Next after the fifth answer, because that answer completes the test.
            if (i < 4) quiz.Next();
        }
        // Five distinct texts show that no question is repeated within a test.
        Assert.Equal(5, asked.Count);
        Assert.Equal(new[] { 4, 1, 1, 1 }, raised);

        // Restart goes back to question 1 with every button unlocked.
        quiz.Restart();
        Assert.Equal("1 / 5", quiz.CurrentQuestionText.text);
        Assert.True(question.AnswerButton.All(b => b.interactable));
        quiz.StartTest(30);
        Assert.Equal("1 / 30", quiz.CurrentQuestionText.text);
    }
}
