using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The rules of the Composite UI Application Block stand-in that the program's jobs rest on.
    /// </summary>
    public class CompositeUITests
    {
        public interface IGreeting
        {
        }

        public class Greeting : IGreeting
        {
        }

        public class GreetingPresenter
        {
            [ServiceDependency]
            public IGreeting Greeting { get; set; }

            [ServiceDependency]
            public WorkItem WorkItem { get; set; }
        }

        public class GreetingView
        {
            public IGreeting GreetingSeenOnAssignment;
            public GreetingPresenter AssignedPresenter;

            [CreateNew]
            public GreetingPresenter Presenter
            {
                set
                {
                    AssignedPresenter = value;
                    GreetingSeenOnAssignment = value.Greeting;
                }
            }

            [ServiceDependency(Required = false)]
            public IComparable Optional { get; set; }
        }

        public class NeedsComparable
        {
            [ServiceDependency]
            public IComparable Comparable { set { } }
        }

        public class Subscriber
        {
            public int Calls;
            public object LastPayload = "none";
            public Thread BackgroundThread;
            public readonly ManualResetEvent BackgroundDone = new ManualResetEvent(false);
            public int Executed;

            [EventSubscription("Project.ProjectOpen")]
            public void OnOpen(object sender, EventArgs e)
            {
                Calls++;
                LastPayload = e;
            }

            [EventSubscription("Project.ProjectOpen", ThreadOption.Background)]
            public void OnOpenInBackground(object sender, EventArgs e)
            {
                BackgroundThread = Thread.CurrentThread;
                BackgroundDone.Set();
            }

            [CommandHandler("File::Save")]
            public void OnSave(object sender, EventArgs e)
            {
                Executed++;
            }
        }

        [Fact]
        public void ServicesComeFromParentsAndCreateNewIsBuiltBeforeAssignment()
        {
            WorkItem root = new WorkItem();
            IGreeting greeting = root.Services.Add<IGreeting>(new Greeting());
            WorkItem child = root.WorkItems.AddNew<WorkItem>("child");

            GreetingView view = child.SmartParts.AddNew<GreetingView>("view");

            Assert.Same(greeting, child.Services.Get<IGreeting>());
            Assert.Same(greeting, view.GreetingSeenOnAssignment);
            Assert.Same(child, view.AssignedPresenter.WorkItem);
            Assert.Null(view.Optional);
            Assert.Same(view, child.Items.Get<GreetingView>("view"));
            Assert.Null(root.Services.Get<IComparable>());
        }

        [Fact]
        public void MissingRequiredServiceThrowsNamingTypeAndMember()
        {
            WorkItem root = new WorkItem();

            ServiceMissingException error = Assert.Throws<ServiceMissingException>(() => root.Items.AddNew<NeedsComparable>());

            Assert.Contains("NeedsComparable", error.Message);
            Assert.Contains("Comparable", error.Message);
            Assert.Empty(root.Items.FindByType(typeof(NeedsComparable)));
        }

        [Fact]
        public void TopicFiredInOneChildReachesOtherChildAndRootAsIs()
        {
            WorkItem root = new WorkItem();
            WorkItem publisherItem = root.WorkItems.AddNew<WorkItem>("publisher");
            WorkItem subscriberItem = root.WorkItems.AddNew<WorkItem>("subscriber");
            Subscriber inChild = subscriberItem.Items.AddNew<Subscriber>();
            Subscriber inRoot = root.Items.AddNew<Subscriber>();

            publisherItem.EventTopics["Project.ProjectOpen"].Fire(this, null, publisherItem, PublicationScope.Global);

            Assert.Equal(1, inChild.Calls);
            Assert.Equal(1, inRoot.Calls);
            Assert.Null(inChild.LastPayload);

            subscriberItem.Items.Remove(inChild);
            EventArgs args = new EventArgs();
            publisherItem.EventTopics["Project.ProjectOpen"].Fire(this, args, publisherItem, PublicationScope.Global);

            Assert.Equal(1, inChild.Calls);
            Assert.Same(args, inRoot.LastPayload);
        }

        [Fact]
        public void BackgroundSubscriberRunsOnAnotherThread()
        {
            WorkItem root = new WorkItem();
            Subscriber subscriber = root.WorkItems.AddNew<WorkItem>().Items.AddNew<Subscriber>();

            root.EventTopics["Project.ProjectOpen"].Fire(this, EventArgs.Empty, root, PublicationScope.Global);

            Assert.True(subscriber.BackgroundDone.WaitOne(5000));
            Assert.NotSame(Thread.CurrentThread, subscriber.BackgroundThread);
        }

        [Fact]
        public void CommandStatusShowsOnInvokersAndClickRunsHandler()
        {
            WorkItem root = new WorkItem();
            Subscriber handler = root.WorkItems.AddNew<WorkItem>().Items.AddNew<Subscriber>();
            ToolStrip strip = new ToolStrip();
            ToolStripButton button = new ToolStripButton("Save");
            strip.Items.Add(button);
            root.Commands["File::Save"].AddInvoker(button, "Click");

            root.Commands["File::Save"].Status = CommandStatus.Disabled;
            Assert.False(button.Enabled);
            Assert.True(button.Available);

            root.Commands["File::Save"].Status = CommandStatus.Unavailable;
            Assert.False(button.Available);

            root.Commands["File::Save"].Status = CommandStatus.Enabled;
            Assert.True(button.Enabled);
            Assert.True(button.Available);

            button.PerformClick();
            Assert.Equal(1, handler.Executed);
            Assert.False(root.Commands.Contains("File::Open"));
        }

        [Fact]
        public void SiteRegisteredInRootIsFoundFromChildAndAddClearChangeToolStrip()
        {
            WorkItem root = new WorkItem();
            WorkItem child = root.WorkItems.AddNew<WorkItem>();
            ToolStrip strip = new ToolStrip();
            root.UIExtensionSites.RegisterSite("MainToolStrip", strip);

            Assert.True(child.UIExtensionSites.Contains("MainToolStrip"));
            UIExtensionSite site = child.UIExtensionSites["MainToolStrip"];
            ToolStripButton first = site.Add(new ToolStripButton("first"));
            site.Add<ToolStripItem>(new ToolStripButton("second"));

            Assert.Equal(2, strip.Items.Count);
            Assert.Same(first, strip.Items[0]);
            Assert.Equal(2, root.UIExtensionSites["MainToolStrip"].Count);

            site.Clear();
            Assert.Empty(strip.Items);
            Assert.Empty(site);
        }
    }
}
