using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The driving-test question bank.
/// </summary>
[CreateAssetMenu]
public class QuestionList : ScriptableObject
{
    public List<QuestionB> Questions = new List<QuestionB>();
}

/// <summary>
/// A question with its answers; Answers[0] is the right one.
/// </summary>
[Serializable]
public class QuestionB
{
    public string QuestionStr;
    public Sprite QuestionSprite;
    public Answer[] Answers;

    [Serializable]
    public class Answer
    {
        public string Str;
        public Sprite Sprite;
    }
}
