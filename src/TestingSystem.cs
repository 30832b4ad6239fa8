/*
 * Runs a quiz over QuestionL. StartTest picks random question indexes, and Show fills the shared
 * CurrentQuestion and the progress counter. Answer callbacks from QuestionObject fire OnCorrect or
 * OnWrong, advance currentIndex, and call FinishTest after the last answer. Advancing displays
 * nothing; Next shows the question at the new index.
 */
using System;
using Assets.Ralleria;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TestingSystem : SingletonBehaviour<TestingSystem>
{
	public QuestionObject QuestionPrefab;

	public QuestionObject CurrentQuestion;

	public Ralleria.DialogBox Dialog;

	public Text CurrentQuestionText;

	public QuestionList QuestionL;

	public UnityEvent OnCorrect;

	public UnityEvent OnWrong;

	public UnityEvent OnCompleted;

	[Space]
	public UnityEvent OnCompleted5;

	public UnityEvent OnCompleted30;

	private int[] currentTestIndexes;

	private int currentIndex;

	public float ShowCorrectAnswerSeconds = 2f;

	public float ShowWrongAnswerSeconds = 3f;

	public void Restart()
	{
		this.StartTest(this.currentTestIndexes.Length);
	}

	public void Next()
	{
		this.Show(this.currentTestIndexes[this.currentIndex]);
	}

	public void StartTest(int questionCount)
	{
		// Draws questionCount indexes from 0 to Questions.Count - 1; this array's length sets the
		// test length, which Restart reuses.
		this.currentTestIndexes = MathUtils.Range(0, this.QuestionL.Questions.Count).GetRandom(questionCount);
		this.currentIndex = 0;
		this.Show(this.currentTestIndexes[this.currentIndex]);
		Debug.Log("[TESTING] Started, Question Count: " + questionCount);
		AnalyticsManager.Instance.Log("Test" + questionCount + "_Started");
	}

	public void FinishTest()
	{
		this.OnCompleted.Invoke();
		// OnCompleted always fires, while the extra events and analytics fire only for tests of
		// exactly 5 or 30 questions.
		if (this.currentTestIndexes.Length == 5)
		{
			this.OnCompleted5.Invoke();
			AnalyticsManager.Instance.Log("Test5_Completed");
		}
		if (this.currentTestIndexes.Length == 30)
		{
			this.OnCompleted30.Invoke();
			AnalyticsManager.Instance.Log("Test30_Completed");
		}
		this.currentIndex = 0;
	}

	private void Show(int index)
	{
		this.CurrentQuestion.Init(this.QuestionL.Questions[index]);
		this.CurrentQuestion.gameObject.SetActive(true);
		// currentIndex is zero-based, so the first question of five reads "1 / 5".
		this.CurrentQuestionText.text = this.currentIndex + 1 + " / " + this.currentTestIndexes.Length;
	}

	public void OnCorrectAnswered(QuestionObject qo)
	{
		this.Invoke(delegate()
		{
			this.OnCorrect.Invoke();
			this.currentIndex++;
			// For a five-question test this is reached after the fifth answer.
			if (this.currentIndex == this.currentTestIndexes.Length)
			{
				this.FinishTest();
			}
		}, this.ShowCorrectAnswerSeconds);
	}

	public void OnWrongAnswered(QuestionObject qo)
	{
		this.Invoke(delegate()
		{
			this.OnWrong.Invoke();
			this.currentIndex++;
			if (this.currentIndex == this.currentTestIndexes.Length)
			{
				this.FinishTest();
			}
		}, this.ShowWrongAnswerSeconds);
	}
}
