/*
 * Shows one multiple-choice question on a set of buttons in shuffled order, with answer 0 of the
 * QuestionB treated as correct. Init fills texts and images, hides unused buttons, and wires each
 * shown button to SetButtonColor and then to TrueAnswered or FalseAnswered. Those handlers lock
 * every button and report to TestingSystem, and the handler registered in Awake re-localizes the
 * texts through mixedIndexes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QuestionObject : MonoBehaviour
{
	public Text QuestionText;

	public Image QuestionImage;

	public Button[] AnswerButton;

	public Text[] AnswerText;

	public Image[] AnswerImage;

	public Color DefaultColor = new Color(0f, 0f, 0f, 0.73f);

	public Color CorrectAnswerColor = Color.green;

	public Color WrongAnswerColor = Color.red;

	public QuestionB question;

	/// <summary>
	/// mixedIndexes[j] is the button showing answer j, so mixedIndexes[0] is the correct answer's
	/// button.
	/// </summary>
	public int[] mixedIndexes;

	private void Awake()
	{
		LanguageSystem.Instance.OnLanguageChanged += delegate(LanguageSystem.Language l)
		{
			this.QuestionText.localizedText(this.question.QuestionStr);
			for (int i = 0; i < this.question.Answers.Length; i++)
			{
				this.AnswerText[this.mixedIndexes[i]].localizedText(this.question.Answers[i].Str);
			}
		};
	}

	public void Init(QuestionB que)
	{
		this.question = que;
		this.QuestionText.gameObject.SetActive(que.QuestionStr != string.Empty);
		this.QuestionText.localizedText(que.QuestionStr);
		// A Sprite converts to true only when one is set, so the image hides without a sprite.
		this.QuestionImage.gameObject.SetActive(que.QuestionSprite);
		this.QuestionImage.sprite = que.QuestionSprite;
		for (int i = 0; i < this.AnswerButton.Length; i++)
		{
			this.AnswerButton[i].gameObject.SetActive(i < que.Answers.Length);
		}
		// Must run before the loop below, because it clears all click listeners and then adds the
		// color listener ahead of the answer handler.
		this.ResetButtons();
		// With three answers this might give {2, 0, 1}, which puts the correct answer on button 2.
		this.mixedIndexes = MathUtils.MixedNumbers(0, que.Answers.Length);
		for (int j = 0; j < que.Answers.Length; j++)
		{
			this.AnswerText[this.mixedIndexes[j]].localizedText(que.Answers[j].Str);
			this.AnswerImage[this.mixedIndexes[j]].gameObject.SetActive(que.Answers[j].Sprite);
			this.AnswerImage[this.mixedIndexes[j]].sprite = que.Answers[j].Sprite;
			if (j == 0)
			{
				this.AnswerButton[this.mixedIndexes[j]].onClick.AddListener(this.TrueAnswered);
			}
			else
			{
				this.AnswerButton[this.mixedIndexes[j]].onClick.AddListener(this.FalseAnswered);
			}
		}
	}

	private void TrueAnswered()
	{
		foreach (int buttonIndex in this.mixedIndexes)
		{
			this.AnswerButton[buttonIndex].interactable = false;
		}
		CConsole.Log("Correct Answer ", Color.green);
		TestingSystem.Instance.OnCorrectAnswered(this);
	}

	private void FalseAnswered()
	{
		foreach (int buttonIndex in this.mixedIndexes)
		{
			this.AnswerButton[buttonIndex].interactable = false;
		}
		CConsole.Log("Wrong Answer ", Color.red);
		TestingSystem.Instance.OnWrongAnswered(this);
	}

	private void ResetButtons()
	{
		int i = 0;
		while (i < this.AnswerButton.Length)
		{
			Button btn = this.AnswerButton[i];
			btn.image.color = this.DefaultColor;
			btn.interactable = true;
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(delegate()
			{
				this.SetButtonColor(btn);
			});
			i++;
		}
	}

	private void SetButtonColor(Button buttonToShow)
	{
		int clickedIndex = Array.IndexOf(this.AnswerButton, buttonToShow);
		// In that example, clicking button 0 paints it WrongAnswerColor and paints button 2
		// CorrectAnswerColor.
		buttonToShow.image.color = ((this.mixedIndexes[0] == clickedIndex) ? this.CorrectAnswerColor : this.WrongAnswerColor);
		if (this.mixedIndexes[0] != clickedIndex)
		{
			this.AnswerButton[this.mixedIndexes[0]].image.color = this.CorrectAnswerColor;
		}
	}
}
