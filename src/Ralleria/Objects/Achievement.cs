/*
 * Represents an achievement with store ids, integer progress measured against MaxValue, and a
 * title, description and image taken from the social platform in Initialize.
 */
namespace Ralleria.Objects
{
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    [System.Serializable]
    public class Achievement
    {
        public string Name;
        public string GooglePlayId;
        public string GameCenterId;
        [System.NonSerialized]
        public Sprite Image;
        public string Title;
        [HideInInspector]
        public string Description;
        
        [Space]
        public int CurrentValue;
        /// <summary>
        /// Kept out of serialization, so every instance takes 100 from the initializer.
        /// </summary>
        [System.NonSerialized]
        public float MaxValue = 100;

        public bool IsCompleted
        {
            get
            {
                return CurrentValue >= MaxValue;
            }
        }

        public double Percent
        {
            get
            {
                // MaxValue is a float, so the division is floating-point: 25 of 100 gives 25
                // rather than integer 0.
                return CurrentValue / MaxValue * 100f;
            }
        }

        public void Initialize(IAchievement ach, IAchievementDescription desc)
        {
            if (ach == null)
            {
                Debug.LogError("Achievement Initialize  null");
                return;
            }

            // Progress only grows: the platform's percentCompleted is truncated to int and used
            // only when larger, e.g. local 40 with platform 37.9 keeps 40.
            if(CurrentValue < (int)ach.percentCompleted)
            {
                CurrentValue = (int)ach.percentCompleted;
            }

            Title = desc.title;
            Description = desc.unachievedDescription;

            if (desc.image != null)
            {
                // Wraps the whole texture in a sprite with a centred pivot.
                Image = Sprite.Create(desc.image, new Rect(
                    0, 0,
                    desc.image.width, desc.image.height), new Vector2(0.5f, 0.5f));
            }
            Debug.Log("ACH " + Title + " " + CurrentValue);
        }

        /// <summary>
        /// The hash depends only on Name, so Name must be non-null.
        /// </summary>
        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
