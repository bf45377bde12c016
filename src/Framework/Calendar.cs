/*
 * Declares the action names and the argument types passed between calendar modules. Compose*Args
 * and ViewAppointmentArgs go into the editor with a CalendarActions name, and the tests expect
 * NewAppointmentEventArgs and OpenItemEventArgs to come out with a CalendarMainActions name. The
 * compose args nest: the shared args add a user id, and each linked kind adds one id of its own.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Calendar;

namespace PELDEBEX.Client.Framework.Calendar.Editor.Attributes
{
    public static class CalendarActions
    {
        /// <summary>
        /// nameof makes each value equal its own identifier, so renaming a constant changes the
        /// action string that senders and handlers must agree on.
        /// </summary>
        public const string CalendarComposeNewAppointment = nameof(CalendarComposeNewAppointment);
        public const string CalendarComposeNewSharedAppointment = nameof(CalendarComposeNewSharedAppointment);
        public const string CalendarComposeNewOppAppointment = nameof(CalendarComposeNewOppAppointment);
        public const string CalendarComposeNewNoteAppointment = nameof(CalendarComposeNewNoteAppointment);
        public const string CalendarComposeNewTaskAppointment = nameof(CalendarComposeNewTaskAppointment);
        public const string CalendarComposeNewPhoneAppointment = nameof(CalendarComposeNewPhoneAppointment);
        public const string CalendarViewAppointment = nameof(CalendarViewAppointment);
    }
}

namespace PELDEBEX.Client.Framework.Calendar.Editor.EventArgs
{
    /// <summary>
    /// System.EventArgs is spelled out because inside a namespace named EventArgs the bare name
    /// finds that namespace.
    /// </summary>
    public class NewAppointmentEventArgs(List<Guid> entities, string title, Guid opportunityId, Guid noteId, Guid taskId, Guid phoneId) : System.EventArgs
    {
        /// <summary>
        /// For appointments linked to nothing: all four linked ids become Guid.Empty.
        /// </summary>
        public NewAppointmentEventArgs(List<Guid> entities, string title)
            : this(entities, title, Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty)
        {
        }

        /// <summary>
        /// Stores the reference it was given, so later changes to that list show through; the tests
        /// check it is the caller's own instance.
        /// </summary>
        public List<Guid> Entities { get; } = entities;
        public string Title { get; } = title;
        public Guid OpportunityId { get; } = opportunityId;
        public Guid NoteId { get; } = noteId;
        public Guid TaskId { get; } = taskId;
        public Guid PhoneId { get; } = phoneId;
    }
}

namespace PELDEBEX.Client.Framework.Calendar.Main.EventArgs
{
    public static class CalendarMainActions
    {
        public const string CalendarShowEditor = nameof(CalendarShowEditor);
        public const string CalendarOpenItem = nameof(CalendarOpenItem);
    }

    public class OpenItemEventArgs(CalendarItem calendar, string file) : System.EventArgs
    {
        public CalendarItem Calendar { get; } = calendar;
        public string File { get; } = file;
    }
}

namespace PELDEBEX.Client.Framework.Calendar.CommonAction
{
    public class ComposeNewAppointmentArgs : EventArgs
    {
        /// <summary>
        /// Starts as an empty list, so args built without entities never carry null.
        /// </summary>
        public List<Guid> Entities { get; set; } = new();
        public string Title { get; set; }
    }

    public class ComposeNewSharedAppointmentArgs : ComposeNewAppointmentArgs
    {
        /// <summary>
        /// Left at Guid.Empty, the tests expect the editor to use Global.LoginUserId instead.
        /// </summary>
        public Guid UserId { get; set; }
    }

    public class ComposeNewOpportunityAppointmentArgs : ComposeNewSharedAppointmentArgs
    {
        /// <summary>
        /// Deriving from the shared args gives each linked kind a UserId as well; the tests expect
        /// its own id copied into the matching NewAppointmentEventArgs property.
        /// </summary>
        public Guid OpportunityId { get; set; }
    }

    public class ComposeNewNoteAppointmentArgs : ComposeNewSharedAppointmentArgs
    {
        public Guid NoteId { get; set; }
    }

    public class ComposeNewTaskAppointmentArgs : ComposeNewSharedAppointmentArgs
    {
        public Guid TaskId { get; set; }
    }

    public class ComposeNewPhoneAppointmentArgs : ComposeNewSharedAppointmentArgs
    {
        public Guid PhoneId { get; set; }
    }

    /// <summary>
    /// Either Id alone, for an item read from the server, or Calendar together with MhtFile already
    /// in hand.
    /// </summary>
    public class ViewAppointmentArgs : EventArgs
    {
        public Guid Id { get; set; }
        public CalendarItem Calendar { get; set; }
        public string MhtFile { get; set; }
    }
}
