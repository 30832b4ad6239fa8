/*
 * Sends Firebase app invites and reacts to incoming ones. Start subscribes to the library's
 * received, not-received and error events. A received invitation id is converted, and once that
 * task ends InviteAccepted fires on the main thread. The parameterless SendInvite passes the
 * inspector fields and a fixed action text and link to the overload. The overload copies only
 * non-empty arguments into an Invite and sends it. Its main-thread continuation logs the result,
 * appends the returned ids to SendedInviteIds and raises the callbacks only when at least one
 * invite went out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Ralleria;
using Ralleria;
using Firebase.Extensions;
using Firebase.Invites;
using UnityEngine;
using UnityEngine.Events;

public class InviteManager : SingletonBehaviour<InviteManager>
{
    public string InviteTitle = "Real Car Parking 2";
    public string InviteMessage = "You really have to try this Game";
    public string InviteImageUrl = "https://cdn.example/invite.jpg";
    public TextAsset InviteContent;
    [Multiline]
    public string InviteHtmlContent;

    public UnityEvent InvitesSended;
    public UnityEvent InviteAccepted;
    [Space]
    public List<string> SendedInviteIds = new List<string>();

    private bool IsInvitesAvailable = true;

    void Start()
    {
        FirebaseInvites.InviteReceived += FirebaseInvites_InviteReceived;
        FirebaseInvites.InviteNotReceived += FirebaseInvites_InviteNotReceived;
        FirebaseInvites.ErrorReceived += FirebaseInvites_ErrorReceived;
        Debug.Log($"[INVITE] InviteManager Initialized");
    }

    private void FirebaseInvites_InviteReceived(object sender, InviteReceivedEventArgs e)
    {
        Debug.Log("[INVITE] Invite received:");
        if (!string.IsNullOrEmpty(e.InvitationId))
        {
            Debug.Log("[INVITE] Invitation ID: " + e.InvitationId);
            // Conversion starts only when an invitation id is present; a deep link on its own is
            // only logged.
            FirebaseInvites.ConvertInvitationAsync(e.InvitationId).
            ContinueWithOnMainThread(OnInvitationConverted);
        }
        if (!string.IsNullOrEmpty(e.DeepLink?.ToString()))
        {
            Debug.Log("[INVITE] Deep Link: " + e.DeepLink);
        }
    }

    private void FirebaseInvites_InviteNotReceived(object sender, EventArgs e)
    {
        Debug.Log("[INVITE] No Invite or Deep Link received on start up");
    }

    private void FirebaseInvites_ErrorReceived(object sender, InviteErrorReceivedEventArgs e)
    {
        Debug.LogError("[INVITE] Error occurred received the invite: " + e.ErrorMessage);
    }

    /// <summary>
    /// InviteAccepted is raised whatever the task's outcome, including faulted or canceled
    /// conversions.
    /// </summary>
    private void OnInvitationConverted(Task task)
    {
        Debug.LogError("OnInvitationConverted " + task.IsCompleted);
        InviteAccepted.Invoke();
    }

    public void SendInvite()
    {
        Debug.Log("[INVITE] SendInvite 1");

        // InviteMessage fills both the message and the description, and no count callback is
        // passed.
        SendInvite(
        InviteTitle,
        InviteMessage,
        InviteMessage,
        InviteImageUrl,
        "Install",
        "https://invite.example/install");
    }

    /// <summary>
    /// Each argument is applied only when non-null and non-empty; otherwise the Invite keeps its
    /// own value for that field. The title sets both TitleText and EmailSubjectText.
    /// </summary>
    public void SendInvite(string title = null, string msg = null, string desc = null, string imageUrl = null, string actionText = null, string deepLink = null, Action<int> invitesSended = null)
    {
        Invite invite = new Invite();
        if (!string.IsNullOrEmpty(title))
        {
            invite.TitleText = title;
        }

        if (!string.IsNullOrEmpty(title))
        {
            invite.EmailSubjectText = title;
        }

        if (!string.IsNullOrEmpty(msg))
        {
            invite.MessageText = msg;
        }

        if (!string.IsNullOrEmpty(desc))
        {
            invite.DescriptionText = desc;
        }

        if (!string.IsNullOrEmpty(imageUrl))
        {
            // new Uri throws for a relative or malformed string, which ends the call before
            // anything is sent.
            invite.CustomImageUrl = new Uri(imageUrl);
        }

        if (!string.IsNullOrEmpty(actionText))
        {
            invite.CallToActionText = actionText;
        }

        if (!string.IsNullOrEmpty(deepLink))
        {
            invite.DeepLinkUrl = new Uri(deepLink);
        }

        // Replaces every occurrence of the placeholder in the asset's text with the deep link's
        // absolute URI, so a deep link must be set whenever InviteContent is assigned.
        if (InviteContent)
        {
            invite.EmailContentHtml = InviteContent.text.Replace("#####", invite.DeepLinkUrl.AbsoluteUri);
        }

        // The app's bundle identifier serves as the Android client id.
        invite.AndroidPlatformClientId = Application.identifier;

        Debug.Log($"[INVITE] SendInvite 2\n{Utils.ToJson(invite, false)}");
        // The continuation runs on Unity's main thread, so it can modify SendedInviteIds and
        // invoke UnityEvents directly.
        FirebaseInvites.SendInviteAsync(invite).
        ContinueWithOnMainThread(s =>
        {
            Debug.Log("[INVITE] ContinueWith()");
            // Exceptions from the success branch, including the analytics call, are logged here so
            // the final dump of the task still runs.
            try
            {
                // IsCompleted is also true for canceled and faulted tasks, so those are checked
                // first and the last branch means success only.
                if (s.IsCanceled)
                {
                    Debug.Log("[INVITE] Invitation canceled.");
                }
                else if (s.IsFaulted)
                {
                    Debug.LogError(
                        "[INVITE] Invitation encountered an error:\n" + s.Exception);
                }
                else if (s.IsCompleted)
                {
                    int count = s.Result.InvitationIds.Count();
                    Debug.Log($"[INVITE] SendInvite: {count} invites sent successfully.");
                    foreach (string invitationId in s.Result.InvitationIds)
                    {
                        Debug.Log("[INVITE] SendInvite: Invite code: " + invitationId);
                    }
                    SendedInviteIds.AddRange(s.Result.InvitationIds);

                    // Zero sent invites only produce a warning, but the analytics event is logged
                    // in both cases with the count, e.g. "amount" 0.
                    if (count > 0)
                    {
                        invitesSended?.Invoke(count);
                        InvitesSended.Invoke();
                    }
                    else
                    {
                        Debug.LogWarning("[INVITE] Hiç kimseye Davet Gönderilmedi");
                    }
                    AnalyticsManager.Instance.Log("InviteSended", "amount", count);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("[INVITE] " + e.Message + e.StackTrace);
            }
            Debug.Log($"[INVITE] ContinueWith() 2 \n{Utils.ToJson(s, true)}");
        });
        // Logged as soon as the send has started; the continuation is dispatched to the main
        // thread and runs after this method returns.
        Debug.Log("[INVITE] SendInvite 3");
    }
}
