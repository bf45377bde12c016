/*
 * Tests CalendarEditor by posing as the user-information module: the class registers itself under
 * that name, so whatever the editor sends there lands in PerformAction, which records each action
 * and its args in call order. Perform clears the records and dispatches one action to the editor;
 * Compose then checks the three calls a compose must make and returns the appointment args. The
 * module collection and Global are static, so each test instance sets the login id again and
 * replaces the previous registrations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Calendar.CommonAction;
using PELDEBEX.Client.Framework.Calendar.Editor.Attributes;
using PELDEBEX.Client.Framework.Calendar.Editor.EventArgs;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Calendar;
using Xunit;

namespace PELDEBEX.Client.Calendar.Editor.Tests
{
    [Module(GlobalModuleNames.UserInformation)]
    public class CalendarEditorTests : IModule
    {
        /// <summary>
        /// A fresh random id per test instance, so a match can only come from Global.LoginUserId.
        /// </summary>
        private readonly Guid _loginUserId = Guid.NewGuid();
        private readonly List<string> _actions = new();
        private readonly List<EventArgs> _args = new();

        public CalendarEditorTests()
        {
            Global.Global.LoginUserId = _loginUserId;
            ModuleInfoCollection.InstanceOf().Register(new CalendarEditor());
            // Replaces the module registered under this name by any earlier test instance, so the
            // editor's calls reach this one.
            ModuleInfoCollection.InstanceOf().Register(this);
        }

        public EventArgs PerformAction(string action, object sender, EventArgs e)
        {
            _actions.Add(action);
            _args.Add(e);
            return null;
        }

        private void Perform(string action, EventArgs e)
        {
            // Clearing first makes index 0 the first call made for this action alone.
            _actions.Clear();
            _args.Clear();
            ModuleInfoCollection.InstanceOf()["Calendar.Editor.Modules.CalendarEditor"].PrimaryModule.PerformAction(action, this, e);
        }

        private NewAppointmentEventArgs Compose(string action, ComposeNewAppointmentArgs args, Guid userId)
        {
            Perform(action, args);
            // Exactly these three actions in this order: set the user, open the user-information
            // module, show the editor.
            Assert.Equal(new[] { GlobalActionNames.UserInformationSetUserID, GlobalActionNames.UserInformationOpenModule, CalendarMainActions.CalendarShowEditor }, _actions);
            // The user id goes out as ParameterEventArgs<Guid>; any other type makes the cast
            // throw and fails the test.
            Assert.Equal(userId, ((ParameterEventArgs<Guid>)_args[0]).Parameter);
            return (NewAppointmentEventArgs)_args[2];
        }

        [Fact]
        public void ComposeNewAppointmentOpensTheEditorForTheLoggedInUser()
        {
            ComposeNewAppointmentArgs args = new ComposeNewAppointmentArgs { Title = "Review" };
            // Set to true beforehand so the assertion below proves the editor cleared it.
            Global.Global.IsViewingSharedCalendar = true;
            NewAppointmentEventArgs e = Compose(CalendarActions.CalendarComposeNewAppointment, args, _loginUserId);
            Assert.Equal("Review", e.Title);
            Assert.Same(args.Entities, e.Entities);
            Assert.False(Global.Global.IsViewingSharedCalendar);
        }

        [Fact]
        public void ComposeNewSharedAppointmentOpensTheEditorForTheGivenUser()
        {
            Guid userId = Guid.NewGuid();
            Compose(CalendarActions.CalendarComposeNewSharedAppointment, new ComposeNewSharedAppointmentArgs { UserId = userId }, userId);
            Assert.True(Global.Global.IsViewingSharedCalendar);
        }

        /// <summary>
        /// Composes twice with the same args: first with UserId still Guid.Empty, expecting the
        /// login user, then with a fresh UserId, expecting that one; returns the linked id from the
        /// second result.
        /// </summary>
        private Guid ComposeLinked(string action, ComposeNewSharedAppointmentArgs args, Func<NewAppointmentEventArgs, Guid> linkedId)
        {
            Compose(action, args, _loginUserId);
            args.UserId = Guid.NewGuid();
            return linkedId(Compose(action, args, args.UserId));
        }

        [Fact]
        public void LinkedAppointmentsCarryTheirOwnIdAndFallBackToTheLoggedInUser()
        {
            Guid id = Guid.NewGuid();
            // An opportunity compose with OpportunityId = id must yield
            // NewAppointmentEventArgs.OpportunityId equal to id; the note, task and phone kinds
            // follow the same pattern.
            Assert.Equal(id, ComposeLinked(CalendarActions.CalendarComposeNewOppAppointment, new ComposeNewOpportunityAppointmentArgs { OpportunityId = id }, e => e.OpportunityId));
            Assert.Equal(id, ComposeLinked(CalendarActions.CalendarComposeNewNoteAppointment, new ComposeNewNoteAppointmentArgs { NoteId = id }, e => e.NoteId));
            Assert.Equal(id, ComposeLinked(CalendarActions.CalendarComposeNewTaskAppointment, new ComposeNewTaskAppointmentArgs { TaskId = id }, e => e.TaskId));
            Assert.Equal(id, ComposeLinked(CalendarActions.CalendarComposeNewPhoneAppointment, new ComposeNewPhoneAppointmentArgs { PhoneId = id }, e => e.PhoneId));
        }

        [Fact]
        public void ViewAppointmentOpensTheItemReadFromTheServerOrTheOneHandedIn()
        {
            // With only Id set, the item must come back from the in-memory CalendarDB as the same
            // instance, with its saved MHT text in the file named by File.
            CalendarItem item = new CalendarItem { Id = Guid.NewGuid() };
            ServerProvider.Server.CalendarDB.Save(item, "MIME-Version: 1.0");
            Perform(CalendarActions.CalendarViewAppointment, new ViewAppointmentArgs { Id = item.Id });
            OpenItemEventArgs read = (OpenItemEventArgs)_args[0];
            Assert.Equal(CalendarMainActions.CalendarOpenItem, _actions[0]);
            Assert.Same(item, read.Calendar);
            Assert.Equal("MIME-Version: 1.0", File.ReadAllText(read.File));
            // With Calendar and MhtFile handed in, File must be the given path unchanged, although
            // Id is left at Guid.Empty.
            Perform(CalendarActions.CalendarViewAppointment, new ViewAppointmentArgs { Calendar = item, MhtFile = "handed.mht" });
            Assert.Equal("handed.mht", ((OpenItemEventArgs)_args[0]).File);
        }
    }
}
