public enum AdType { Banner, Inters, Reward }

public enum AdEventType { TryShow, TryHide, TryLoad, Loaded, FailedToLoad, Opening, Closed, LeavingApp, Started, Rewarded }

/// <summary>
/// Automatic trackers end with the level; manual ones only by Completed or Failed.
/// </summary>
public enum TrackMethod { Automatic, Manual }

/// <summary>
/// Why a level was lost.
/// </summary>
public enum Reason { collide, timesup }
