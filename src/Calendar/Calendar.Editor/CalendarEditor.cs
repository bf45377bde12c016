/*
 * Turns calendar compose and view actions into calls on the user-information module. The
 * constructor registers seven action handlers and then stores the instance in a static field that
 * InstanceOf returns. Each compose handler sets the global IsViewingSharedCalendar flag, casts the
 * incoming args to its own type and repackages them as NewAppointmentEventArgs. It then makes
 * three calls on the module in a fixed order: set the user ID, open the module, show the editor.
 * The view handler builds OpenItemEventArgs from the calendar carried in the args, or reads it
 * from the server, and passes it to the same module.
 */
using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Calendar.CommonAction;
using PELDEBEX.Client.Framework.Calendar.Editor;
using PELDEBEX.Client.Framework.Calendar.Editor.Attributes;
using PELDEBEX.Client.Framework.Calendar.Editor.EventArgs;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.ServerCluster.Calendar;

namespace PELDEBEX.Client.Calendar.Editor
{
    [Module("Calendar.Editor.Modules.CalendarEditor")]
    public sealed class CalendarEditor : BaseClass
    {
        #region Private Static Variables
        /// <summary>
        /// Holds the most recently constructed editor. Each construction overwrites it, and it
        /// stays null until the first constructor runs.
        /// </summary>
        private static CalendarEditor _calendarEditor;
        #endregion

        public CalendarEditor()
        {
            InitializeHandlers();
            // Runs after registration, so any object InstanceOf hands out already has its actions
            // registered.
            _calendarEditor = this;
        }

        /// <summary>
        /// Returns null if no CalendarEditor has been constructed yet.
        /// </summary>
        public static CalendarEditor InstanceOf()
        {
            return _calendarEditor;
        }

        #region Private Functions
        private void InitializeHandlers()
        {
            RegisterHandlers();
        }

        /// <summary>
        /// Function for managing the event handlers
        /// </summary>
        public override void RegisterHandlers()
        {
            // Base registrations run first, then the seven calendar actions. Each action name is
            // bound to the private handler that PerformAction dispatches to.
            base.RegisterHandlers();
            base.AddSupportedAction(CalendarActions.CalendarComposeNewAppointment, HandleCalendarComposeNewAppointment, true);
            base.AddSupportedAction(CalendarActions.CalendarComposeNewSharedAppointment, HandleComposeNewSharedAppointment, true);
            base.AddSupportedAction(CalendarActions.CalendarComposeNewOppAppointment, HandleCalendarComposeNewOppAppointment, true);
            base.AddSupportedAction(CalendarActions.CalendarComposeNewNoteAppointment, HandleCalendarComposeNewNoteAppointment, true);
            base.AddSupportedAction(CalendarActions.CalendarComposeNewTaskAppointment, HandleCalendarComposeNewTaskAppointment, true);
            base.AddSupportedAction(CalendarActions.CalendarComposeNewPhoneAppointment, HandleCalendarComposeNewPhoneAppointment, true);
            base.AddSupportedAction(CalendarActions.CalendarViewAppointment, HandleCalendarViewAppointment, true);
        }

        /// <summary>
        /// Opens the editor for a new appointment of the logged-in user
        /// </summary>
        private EventArgs HandleCalendarComposeNewAppointment(string action, object sender, EventArgs eventArgs)
        {
            // Cleared only here, because this handler always targets the logged-in user. Every
            // other compose handler sets the flag to true.
            Global.Global.IsViewingSharedCalendar = false;
            // The direct cast throws InvalidCastException if the caller sends another args type.
            // Null args fail on the next line with a NullReferenceException.
            ComposeNewAppointmentArgs args = (ComposeNewAppointmentArgs)eventArgs;
            // Uses the two-argument constructor, so no opportunity, note, task or phone link is
            // attached.
            NewAppointmentEventArgs e = new NewAppointmentEventArgs(args.Entities, args.Title);
            IModule iModule = ModuleInfoCollection.InstanceOf()[GlobalModuleNames.UserInformation].PrimaryModule;
            // The target user is set before the module is opened and before the editor is shown
            // with e. All compose handlers keep this three-step order.
            iModule.PerformAction(GlobalActionNames.UserInformationSetUserID, this, new ParameterEventArgs<Guid>(Global.Global.LoginUserId));
            iModule.PerformAction(GlobalActionNames.UserInformationOpenModule, this, null);            
            iModule.PerformAction(CalendarMainActions.CalendarShowEditor, this, e);
            // All handlers return null, so the dispatcher gets no result args back.
            return null;
        }

        private EventArgs HandleComposeNewSharedAppointment(string action, object sender, EventArgs eventArgs)
        {
            Global.Global.IsViewingSharedCalendar = true;
            ComposeNewSharedAppointmentArgs args = (ComposeNewSharedAppointmentArgs)eventArgs;
            NewAppointmentEventArgs e = new NewAppointmentEventArgs(args.Entities, args.Title);
            IModule iModule = ModuleInfoCollection.InstanceOf()[GlobalModuleNames.UserInformation].PrimaryModule;
            // The user ID is passed through as given. Unlike the opportunity, note, task and phone
            // handlers, there is no fallback to the login user when it is Guid.Empty.
            iModule.PerformAction(GlobalActionNames.UserInformationSetUserID, this, new ParameterEventArgs<Guid>(args.UserId));
            iModule.PerformAction(GlobalActionNames.UserInformationOpenModule, this, null);
            iModule.PerformAction(CalendarMainActions.CalendarShowEditor, this, e);
            return null;
        }

        private EventArgs HandleCalendarComposeNewOppAppointment(string action, object sender, EventArgs eventArgs)
        {
            Global.Global.IsViewingSharedCalendar = true;
            ComposeNewOpportunityAppointmentArgs args = (ComposeNewOpportunityAppointmentArgs)eventArgs;
            // The four trailing Guid slots are, by the handlers' usage, opportunity, note, task
            // and phone. Only the opportunity slot is filled here, and the rest are Guid.Empty.
            NewAppointmentEventArgs e = new NewAppointmentEventArgs(args.Entities, args.Title, args.OpportunityId, Guid.Empty, Guid.Empty, Guid.Empty);
            Guid UserID = args.UserId;
            // Falls back to the logged-in user. For example, an args.UserId of Guid.Empty becomes
            // Global.Global.LoginUserId, while any other value is kept.
            if (args.UserId == Guid.Empty)
            {
                UserID = Global.Global.LoginUserId;
            }
            IModule iModule = ModuleInfoCollection.InstanceOf()[GlobalModuleNames.UserInformation].PrimaryModule;
            iModule.PerformAction(GlobalActionNames.UserInformationSetUserID, this, new ParameterEventArgs<Guid>(UserID));
            iModule.PerformAction(GlobalActionNames.UserInformationOpenModule, this, null);
            iModule.PerformAction(CalendarMainActions.CalendarShowEditor, this, e);
            return null;
        }

        private EventArgs HandleCalendarComposeNewNoteAppointment(string action, object sender, EventArgs eventArgs)
        {
            Global.Global.IsViewingSharedCalendar = true;
            ComposeNewNoteAppointmentArgs args = (ComposeNewNoteAppointmentArgs)eventArgs;
            // Only the second linked-item slot carries a value, the note ID.
            NewAppointmentEventArgs e = new NewAppointmentEventArgs(args.Entities, args.Title, Guid.Empty, args.NoteId, Guid.Empty, Guid.Empty);
            Guid UserId = args.UserId;
            // Same fallback as the opportunity handler: an empty user ID means the logged-in user.
            if (args.UserId == Guid.Empty)
            {
                UserId = Global.Global.LoginUserId;
            }
            IModule iModule = ModuleInfoCollection.InstanceOf()[GlobalModuleNames.UserInformation].PrimaryModule;
            iModule.PerformAction(GlobalActionNames.UserInformationSetUserID, this, new ParameterEventArgs<Guid>(UserId));
            iModule.PerformAction(GlobalActionNames.UserInformationOpenModule, this, null);
            iModule.PerformAction(CalendarMainActions.CalendarShowEditor, this, e);
            return null;
        }

        private EventArgs HandleCalendarComposeNewTaskAppointment(string action, object sender, EventArgs eventArgs)
        {
            Global.Global.IsViewingSharedCalendar = true;
            ComposeNewTaskAppointmentArgs args = (ComposeNewTaskAppointmentArgs)eventArgs;
            // Only the third slot is filled, with the task ID.
            NewAppointmentEventArgs e = new NewAppointmentEventArgs(args.Entities, args.Title, Guid.Empty, Guid.Empty, args.TaskId, Guid.Empty);
            Guid UserId = args.UserId;
            // An empty user ID is replaced by the login user before the module is told which user
            // to show.
            if (args.UserId == Guid.Empty)
            {
                UserId = Global.Global.LoginUserId;
            }
            IModule iModule = ModuleInfoCollection.InstanceOf()[GlobalModuleNames.UserInformation].PrimaryModule;
            iModule.PerformAction(GlobalActionNames.UserInformationSetUserID, this, new ParameterEventArgs<Guid>(UserId));
            iModule.PerformAction(GlobalActionNames.UserInformationOpenModule, this, null);
            iModule.PerformAction(CalendarMainActions.CalendarShowEditor, this, e);
            return null;
        }

        private EventArgs HandleCalendarComposeNewPhoneAppointment(string action, object sender, EventArgs eventArgs)
        {
            Global.Global.IsViewingSharedCalendar = true;
            ComposeNewPhoneAppointmentArgs args = (ComposeNewPhoneAppointmentArgs)eventArgs;
            // Only the fourth slot is filled, with the phone ID.
            NewAppointmentEventArgs e = new NewAppointmentEventArgs(args.Entities, args.Title, Guid.Empty, Guid.Empty, Guid.Empty, args.PhoneId);
            Guid UserId = args.UserId;
            // Same empty-ID fallback to the logged-in user as the other linked-item handlers.
            if (args.UserId == Guid.Empty)
            {
                UserId = Global.Global.LoginUserId;
            }
            IModule iModule = ModuleInfoCollection.InstanceOf()[GlobalModuleNames.UserInformation].PrimaryModule;
            iModule.PerformAction(GlobalActionNames.UserInformationSetUserID, this, new ParameterEventArgs<Guid>(UserId));
            iModule.PerformAction(GlobalActionNames.UserInformationOpenModule, this, null);
            iModule.PerformAction(CalendarMainActions.CalendarShowEditor, this, e);
            return null;
        }

        /// <summary>
        /// Unlike the compose handlers, this one neither changes IsViewingSharedCalendar nor sets a
        /// user ID. It only forwards the item to open.
        /// </summary>
        private EventArgs HandleCalendarViewAppointment(string action, object sender, EventArgs eventArgs)
        {
            ViewAppointmentArgs args = (ViewAppointmentArgs)eventArgs;
            OpenItemEventArgs openArgs;
            // Without a calendar object in the args, the item is fetched by args.Id. With one,
            // args.MhtFile is used as is, and no server call is made.
            if (args.Calendar == null)
            {
                // Assumes the read returns a result, because calendarLong is dereferenced right
                // away. Its TempLoc takes the place of the MhtFile that the other branch uses.
                CalendarLong calendarLong = ServerProvider.Server.CalendarDB.Read(args.Id, true);
                openArgs = new OpenItemEventArgs(calendarLong.Calendar, calendarLong.TempLoc);
            }
            else
            {
                openArgs = new OpenItemEventArgs(args.Calendar, args.MhtFile);
            }
            // Both branches send the item to the user-information module's primary module under
            // the CalendarOpenItem action.
            ModuleInfoCollection.InstanceOf()[GlobalModuleNames.UserInformation].PrimaryModule.PerformAction(CalendarMainActions.CalendarOpenItem, this, openArgs);
            return null;
        }
        #endregion
    }
}
