using System.Linq;
using Ralleria.Objects;
using UnityEngine;

/// <summary>
/// Subclasses report the outcome by calling Completed or Failed. This base only starts tracking on
/// enable and registers with the manager in Start.
/// </summary>
public abstract class AchievementTracker : MonoBehaviour
{
    /// <summary>
    /// Achivementin NAmeini burada belirt AchievementManager'da belirttiğin isimle aynı o gruba ait olsun
    /// 
    /// </summary>
    public string AchevementName;

    public TrackMethod Method;

    /// <summary>
    /// Başarısız olunurs mu
    /// </summary>
    public bool IsFailable;

    #region Fields

    /// <summary>
    /// Eğer OnEnabled Methodu varsa Tracker Otomatik Olarak Basliyacak
    /// kapatmak için false yap
    /// </summary>
    [Header("Trackerin Durumunu Görmek için")]
    public bool IsTracking;

    /// <summary>
    /// Bu tickin işaretlenmesi için sapsayağlam görev tamamlanmış olmalı
    /// </summary>
    [SerializeField] private bool isCompleted;

    /// <summary>
    /// Eğer Başarabilirlik ayarlandıysa bu true olur başarısız olunan taskta
    /// </summary>
    [SerializeField] private bool isFailed;

    public float IncreaseProgressWhenPassed = 100f;

    #endregion
    
    
    
    #region Properties

    /// <summary>
    /// Ulaşmaya Çalıştığın Hedef achievement
    /// </summary>
    // ReSharper disable once PossibleNullReferenceException
    public Achievement LinkedAchievement =>
        AchievementManager.Instance?.Achievements.FirstOrDefault(a => a.Name == AchevementName);

    /// <summary>
    /// Eğer Bu Tracker Completed ise Tamamlandı demek
    /// </summary>
    public bool IsCompleted
    {
        get
        {
            // A failable tracker counts as completed for as long as it has not failed, even if
            // Completed was never called. A non-failable one needs Completed.
            if (IsFailable == false && isCompleted)
                return true;
            if (IsFailable && isFailed == false)
                return true;
            return false;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Başarıldığında çağrılır
    /// </summary>
    public void Completed()
    {
        // A repeated call only logs, but tracking still stops and the component disables itself.
        if (isCompleted)
            Debug.Log(" Achievemenet Already Completed");
        else
            isCompleted = true;


        IsTracking = false;
        enabled = false;
    }

    /// <summary>
    /// Başarıltamayan tracker çağırsın
    /// </summary>
    public void Failed()
    {
        if (!isFailed)
        {
            Debug.Log(" Achievement Failed " + LinkedAchievement.Name);
        }

        isFailed = true;
        IsTracking = false;
        enabled = false;
    }

    /// <summary>
    /// Her şeyi devletmeye zorla
    /// </summary>
    public void Reset()
    {
        isFailed = false;
        isCompleted = false;
    }

    protected virtual void OnEnable()
    {
        // LinkedAchievement searches the manager's list by name on every read. It is null when no
        // manager exists or when no achievement has that name.
        if (LinkedAchievement == null)
        {
            Destroy(this);
            Debug.LogError("AchTracker: " + name + " Ach Null");
            return;
        }


        if (LinkedAchievement.IsCompleted)
        {
            Destroy(this);

            Debug.Log("AchTracker: " + LinkedAchievement.Title + " already completed");
            return;
        }

        if (IsTracking == false)
            IsTracking = true;
    }

    protected virtual void OnDisable()
    {
        // Disabling an automatic tracker while it is still tracking ends it. A failable tracker
        // that never failed is then marked completed.
        if (IsTracking && Method == TrackMethod.Automatic)
        {
            IsTracking = false;

            //Eğer başarılmaması gerekiyorsa kapatıırken takcing ı ve başarılmadıysa başarılmıştır
            if (IsFailable && isFailed == false)
                Completed();
        }
    }

    #endregion
    
    private void Start()
    {
        if (AchievementManager.Instance)
            AchievementManager.Instance.Trackers.Add(this);
    }

    private void OnDestroy()
    {
        if (AchievementManager.Instance)
            AchievementManager.Instance.Trackers.Remove(this);
    }
}
