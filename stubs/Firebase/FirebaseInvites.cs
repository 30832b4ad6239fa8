// Stands in for Firebase Invites (Firebase.Invites): SendInviteAsync keeps the invite and answers
// one new invitation id for each recipient the host picked in PickedRecipients (none by default);
// the host raises InviteReceived, InviteNotReceived and ErrorReceived, which reach the game during
// the next frame step. Tasks are already complete when returned.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Invites
{
    public class Invite
    {
        public string TitleText { get; set; }
        public string EmailSubjectText { get; set; }
        public string MessageText { get; set; }
        public string DescriptionText { get; set; }
        public Uri CustomImageUrl { get; set; }
        public string CallToActionText { get; set; }
        public Uri DeepLinkUrl { get; set; }
        public string EmailContentHtml { get; set; }
        public string AndroidPlatformClientId { get; set; }
    }

    public class SendInviteResult
    {
        public IEnumerable<string> InvitationIds { get; internal set; }
    }

    public class InviteReceivedEventArgs : EventArgs
    {
        public string InvitationId { get; set; }
        public Uri DeepLink { get; set; }
    }

    public class InviteErrorReceivedEventArgs : EventArgs
    {
        public string ErrorMessage { get; set; }
    }

    public static class FirebaseInvites
    {
        public static event EventHandler<InviteReceivedEventArgs> InviteReceived;
        public static event EventHandler<EventArgs> InviteNotReceived;
        public static event EventHandler<InviteErrorReceivedEventArgs> ErrorReceived;

        /// <summary> Recipients the player picks in the next invite dialog; each send empties it. </summary>
        public static readonly List<string> PickedRecipients = new List<string>();
        public static readonly List<Invite> SentInvites = new List<Invite>();
        public static readonly List<string> ConvertedInvitations = new List<string>();

        /// <summary> A fresh install for the next run (the host resets between tests). </summary>
        public static void Reset()
        {
            InviteReceived = null;
            InviteNotReceived = null;
            ErrorReceived = null;
            PickedRecipients.Clear();
            SentInvites.Clear();
            ConvertedInvitations.Clear();
        }

        public static Task<SendInviteResult> SendInviteAsync(Invite invite)
        {
            var ids = PickedRecipients.Select(r => Guid.NewGuid().ToString("N")).ToList();
            PickedRecipients.Clear();
            SentInvites.Add(invite);
            Debug.Log("[INVITES] Sent '" + invite.TitleText + "' to " + ids.Count + " recipients");
            return Task.FromResult(new SendInviteResult { InvitationIds = ids });
        }

        public static Task ConvertInvitationAsync(string invitationId)
        {
            ConvertedInvitations.Add(invitationId);
            return Task.CompletedTask;
        }

        public static void RaiseInviteReceived(string invitationId, Uri deepLink) =>
            UnityHost.Dispatch(() => InviteReceived?.Invoke(null, new InviteReceivedEventArgs { InvitationId = invitationId, DeepLink = deepLink }));

        public static void RaiseInviteNotReceived() => UnityHost.Dispatch(() => InviteNotReceived?.Invoke(null, EventArgs.Empty));

        public static void RaiseErrorReceived(string message) =>
            UnityHost.Dispatch(() => ErrorReceived?.Invoke(null, new InviteErrorReceivedEventArgs { ErrorMessage = message }));
    }
}
