using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DRAVEVIO.PCM.CP.ConfigurationWizard.WizardMain;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using Xunit;

namespace DRAVEVIO.PCM.CP.Tests
{
    /// <summary>
    /// The configuration wizard of a new IED (ConfigurationWizard ConfigWizardMain) and the licence update tool (ConfigurationWizard
    /// LicenseUpdateToolMain): the wizard is opened in the host's wizard dialog as the host does, and its own pages
    /// are driven through the dialog's buttons and the pages' controls (run under Xvfb). The IED object is a new one
    /// of the package's object type FDR_630, IP 127.0.0.1.
    /// </summary>
    public class WizardTests
    {
        static WizardTests()
        {
            Package.StartRelay();
        }


        /// <summary>A new IED object of FDR_630 in a bay of the plant structure, with the host's service tools and licence-validation tool, handed to its object type.</summary>
        private static NavigatorObject NewIed(string family)
        {
            Kernel kernel = new Kernel();
            kernel.ServiceTools["ConfigurationDataServer"] = new ConfigurationDataServer();
            kernel.ServiceTools["SCLDataServer"] = new SCLDataServer();
            kernel.ServiceTools["Localizer"] = new Localizer(CultureInfo.GetCultureInfo("en-US"), Terminology.Native);
            kernel.ServiceTools["ParameterDataServer"] = new ParameterDataServer();
            kernel.ToolDescriptors.Add(new LicenseValidationTool());
            kernel.ServiceTools["IEDUMServiceTool"] = new DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.IEDUMServiceTool("Administrator", "Administrator");
            IPCMObjectType objectType = new DRAVEVIO.PCM.CP.ObjectTypeFactory.REx630.Factory().GetObjectTypes().Single(t => t.Name == "FDR_630");
            NavigatorObject parent = new NavigatorObject("Project", DataStructureObjectType.Project, null, kernel, null);
            parent = new NavigatorObject("Substation", DataStructureObjectType.Substation, null, kernel, parent);
            parent = new NavigatorObject("Voltage level", DataStructureObjectType.VoltageLevel, null, kernel, parent);
            parent = new NavigatorObject("Topology", DataStructureObjectType.TopoVoltageSystem, null, kernel, parent);
            parent = new NavigatorObject("Bay", DataStructureObjectType.Bay, null, kernel, parent);
            NavigatorObject ied = new NavigatorObject("IED1", DataStructureObjectType.Ied, objectType, kernel, parent);
            foreach (PropertyDescriptor property in objectType.GetProperties(ied))
                ied.Dso.SetPropertyValue(property.Name, property.GetValue(objectType));
            ied.Dso.SetPropertyValue("IP", "127.0.0.1");
            ied.Dso.SetPropertyValue("Name", "FDR");
            if (family != null) ied.Dso.SetPropertyValue("IEDFamily", family);
            objectType.GetType().GetMethod("InitializeGlobalNSO").Invoke(objectType, new object[] { ied });
            objectType.GetType().GetMethod("LoadCPServices").Invoke(objectType, new object[] { new bool[] { false, true } });
            return ied;
        }

        /// <summary>The wizard opened in the host's wizard dialog, shown (not modal) so that the test drives it.</summary>
        private sealed class Wizard : IDisposable
        {
            public readonly ConfigurationWizardDialog Dialog = new ConfigurationWizardDialog();

            public Wizard(IPCMConfigurationWizard wizard, IPCMNavigatorStructureObject ied)
            {
                wizard.SetWizardControl(Dialog);
                wizard.GetWizardPages();
                wizard.SetTargetObject(ied);
                Dialog.Show();
                Pump();
            }

            public WizardPage Page
            {
                get { return Dialog.wizardControl.WizardPages.Cast<WizardPage>().ElementAt(Dialog.wizardControl.SelectedIndex); }
            }

            public string PageTitle { get { return Page.CaptionTitle; } }

            public bool Closed { get { return !Dialog.Visible; } }

            public T Control<T>(string name) where T : Control
            {
                Control[] found = Page.Controls.Find(name, true);
                Assert.True(found.Length == 1, "no control " + name + " on page " + PageTitle);
                return (T)found[0];
            }

            /// <summary>Clicks a button of the wizard (_buttonNext, _buttonFinish, ...); a disabled button does nothing.</summary>
            public void Click(string button)
            {
                Button found = (Button)Dialog.wizardControl.Controls.Find(button, true).Single();
                if (found.Enabled && found.Visible) found.PerformClick();
                Pump();
            }

            public void Next() { Click("_buttonNext"); }

            public void Select(string combo, string item)
            {
                ComboBox box = Control<ComboBox>(combo);
                Assert.Contains(item, box.Items.Cast<object>().Select(o => o.ToString()));
                box.SelectedItem = box.Items.Cast<object>().First(o => o.ToString() == item);
                Pump();
            }

            /// <summary>Runs the action while answering each message box the pages show with its default button; returns their texts.</summary>
            public List<string> AnsweringMessageBoxes(Action action)
            {
                List<string> texts = new List<string>();
                Timer timer = new Timer { Interval = 200 };
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form != Dialog && form.Visible && form.GetType().Name.Contains("MessageBox"))
                        {
                            texts.Add(string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t))));
                            form.Close();
                        }
                    }
                };
                timer.Start();
                try { action(); Pump(); }
                finally { timer.Stop(); timer.Dispose(); }
                return texts;
            }

            public static void Pump()
            {
                for (int i = 0; i < 5; i++) Application.DoEvents();
            }

            public void Dispose()
            {
                if (!Dialog.IsDisposed) Dialog.Dispose();
            }
        }

        private static Wizard OpenConfigurationWizard(NavigatorObject ied)
        {
            return new Wizard(new ConfigWizardMain(), ied);
        }

        private static Wizard OpenLicenseUpdateTool(NavigatorObject ied)
        {
            IPCMConfigurationWizard tool = (IPCMConfigurationWizard)Activator.CreateInstance(
                typeof(ConfigWizardMain).Assembly.GetType("DRAVEVIO.PCM.CP.ConfigurationWizard.WizardMain.LicenseUpdateToolMain", true), true);
            return new Wizard(tool, ied);
        }

        /// <summary>Mode offline, the host's communication pages, version 1.2: the order code page is shown.</summary>
        private static void ToOrderCodePage(Wizard wizard)
        {
            Assert.Equal("Configuration mode", wizard.PageTitle);
            Assert.True(wizard.Control<RadioButton>("radioButtonMSPOffline").Checked);
            wizard.Next();
            wizard.Next();
            Assert.Equal("127.0.0.1", wizard.Control<TextBox>("IPAddressControl").Text);
            wizard.Next();
            Assert.Equal("IED version", wizard.PageTitle);
            wizard.Select("comboBoxVSOffP", "1.2");
            wizard.Next();
            Assert.Equal("Order code", wizard.PageTitle);
        }

        /// <summary>REx 650, mode offline, the host's communication pages, version 1.2: the order options page is shown.</summary>
        private static void ToOrderOptionsPage(Wizard wizard)
        {
            wizard.Next();
            wizard.Next();
            wizard.Next();
            wizard.Select("comboBoxVSOffP", "1.2");
            wizard.Next();
            Assert.Equal("Order options", wizard.PageTitle);
        }

        private static IIED Model(NavigatorObject ied)
        {
            return ((ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer")).GetRootIEDObject(ied);
        }

        /// <summary>REx 630 offline: the order code chosen on the package's pages becomes the IED's order code, housing, module and display in the configuration data server.</summary>
        [Fact]
        public void ConfigurationWizard630OfflineSetsUpTheIedFromItsOrderCode()
        {
            NavigatorObject ied = NewIed(null);
            using (Wizard wizard = OpenConfigurationWizard(ied))
            {
                ToOrderCodePage(wizard);
                wizard.Select("comboOrderCode_6", "S2");
                wizard.Next();
                Assert.Equal("Complete", wizard.PageTitle);
                wizard.Click("_buttonFinish");
                Assert.True(wizard.Closed);
                Assert.Equal(DialogResult.OK, wizard.Dialog.DialogResult);
            }

            Assert.False(ied.Deleted);
            Assert.Equal("1.2", ied.Dso.GetPropertyValue("TerminalVersion"));
            Assert.Equal("FDRA01S2LNNNNNNNNN", ied.Dso.GetPropertyValue("OrderCode"));
            Assert.Equal(true, ied.Dso.GetPropertyValue("ConfigurationFinished"));
            // Software options S2: both overcurrent blocks are licensed.
            Dictionary<string, List<string>> filter = (Dictionary<string, List<string>>)ied.Dso.GetPropertyValue("FilterInfo");
            Assert.Equal(new[] { "1", "2" }, filter.Single(f => f.Key.StartsWith("1*4630aa19")).Value);
            IIED model = Model(ied);
            Assert.Equal("Rack4", model.Housing.Name);
            IHardwareModule module = model.Housing.HardwareModules.Single();
            Assert.Equal("IO8", module.GetTypeDescriptor().Name);
            Assert.Equal(100, module.SlotIdentifier);
            Assert.Equal("SmallDisplay", model.LHMIDisplay.Name);
            Assert.Contains("Configuration Wizard", ((ConfigurationDataServer)ied.Kernel.GetServiceTool("ConfigurationDataServer")).GetModel(ied).StoredBy);
        }

        /// <summary>REx 630 online: type, version and order code are read from the relay (stand-in: FDR 1.2, order code FDRA01S1LNNNNNNNNN) and set the IED up; the order code's card goes to its slot.</summary>
        [Fact]
        public void ConfigurationWizard630OnlineSetsUpTheIedFromTheRelay()
        {
            NavigatorObject ied = NewIed(null);
            using (Wizard wizard = OpenConfigurationWizard(ied))
            {
                wizard.Control<RadioButton>("radioButtonMSPOnline").Checked = true;
                Wizard.Pump();
                wizard.Next();
                wizard.Next();
                wizard.Next();
                Assert.Equal("IED version", wizard.PageTitle);
                Assert.Equal(Status.No, wizard.Dialog.EnableNextButton);
                Assert.Empty(wizard.AnsweringMessageBoxes(() => wizard.Control<Button>("buttonVSOnP").PerformClick()));
                Assert.Equal("FDR", wizard.Control<TextBox>("textBoxVSOnPType").Text);
                Assert.Equal("1.2", wizard.Control<TextBox>("textBoxVSOnPVersion").Text);
                wizard.Next();
                Assert.Equal("Order code", wizard.PageTitle);
                Assert.Empty(wizard.AnsweringMessageBoxes(() => wizard.Control<Button>("buttonOCSOnP").PerformClick()));
                Assert.Equal(Status.Yes, wizard.Dialog.EnableNextButton);
                wizard.Next();
                Assert.Equal("Complete", wizard.PageTitle);
                wizard.Click("_buttonFinish");
                Assert.True(wizard.Closed);
            }

            Assert.False(ied.Deleted);
            Assert.Equal("FDRA01S1LNNNNNNNNN", ied.Dso.GetPropertyValue("OrderCode"));
            IIED model = Model(ied);
            Assert.Equal("Rack4", model.Housing.Name);
            IHardwareModule module = model.Housing.HardwareModules.Single();
            Assert.Equal("IO8", module.GetTypeDescriptor().Name);
            Assert.Equal(100, module.SlotIdentifier);
        }

        /// <summary>An order code that breaks a rule of the variant list (the IO16 card needs the local display) leaves the position invalid and Next disabled.</summary>
        [Fact]
        public void OrderCodeBreakingARuleKeepsNextDisabled()
        {
            NavigatorObject ied = NewIed(null);
            using (Wizard wizard = OpenConfigurationWizard(ied))
            {
                ToOrderCodePage(wizard);
                Assert.Equal(Status.Yes, wizard.Dialog.EnableNextButton);
                wizard.Select("comboOrderCode_7", "N");
                wizard.Select("comboOrderCode_5", "02");
                Assert.Equal(new[] { "L" }, wizard.Control<ComboBox>("comboOrderCode_7").Items.Cast<object>().Select(o => o.ToString()));
                Assert.Equal(string.Empty, wizard.Control<TextBox>("textOrderCode_7").Text);
                Assert.Equal(Status.No, wizard.Dialog.EnableNextButton);
                wizard.Next();
                Assert.Equal("Order code", wizard.PageTitle);
                wizard.Click("_buttonCancel");
            }
        }

        /// <summary>REx 650 offline: an order options file of another relay type is refused (message box), the file name is cleared and Next stays disabled; the relay's own file is taken.</summary>
        [Fact]
        public void OrderOptionsOfAnotherRelayTypeAreRefused()
        {
            NavigatorObject ied = NewIed("REx 650");
            using (Wizard wizard = OpenConfigurationWizard(ied))
            {
                ToOrderOptionsPage(wizard);
                TextBox file = wizard.Control<TextBox>("textBoxOBP");
                List<string> messages = wizard.AnsweringMessageBoxes(() => file.Text = Path.Combine(Package.ShippedPackage, "OrderOptions", "MOT_1.0_OrderOptions.xml"));
                Assert.Single(messages);
                Assert.Equal(string.Empty, file.Text);
                Assert.Equal(Status.No, wizard.Dialog.EnableNextButton);

                file.Text = Path.Combine(Package.ShippedPackage, "OrderOptions", "FDR_1.2_OrderOptions.xml");
                Assert.Equal(Status.Yes, wizard.Dialog.EnableNextButton);
                wizard.Click("_buttonCancel");
            }
        }

        /// <summary>REx 630 offline: a new order code of the set-up IED becomes its order code and licensed functions; the host's licence validation is asked with the housing as it was.</summary>
        [Fact]
        public void LicenseUpdateTool630OfflineUpdatesTheOrderCode()
        {
            NavigatorObject ied = NewIed(null);
            using (Wizard wizard = OpenConfigurationWizard(ied))
            {
                ToOrderCodePage(wizard);
                wizard.Next();
                wizard.Click("_buttonFinish");
            }
            Assert.Equal("FDRA01S1LNNNNNNNNN", ied.Dso.GetPropertyValue("OrderCode"));

            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                using (Wizard tool = OpenLicenseUpdateTool(ied))
                {
                    Assert.Equal("Update mode", tool.PageTitle);
                    tool.Next();
                    Assert.Equal("Order code", tool.PageTitle);
                    Assert.Equal("S1", tool.Control<ComboBox>("comboOrderCode_6").Text);
                    tool.Select("comboOrderCode_6", "S2");
                    tool.Next();
                    Assert.Equal("Complete", tool.PageTitle);
                    tool.Click("_buttonFinish");
                    Assert.True(tool.Closed);
                }
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Equal("FDRA01S2LNNNNNNNNN", ied.Dso.GetPropertyValue("OrderCode"));
            Dictionary<string, List<string>> filter = (Dictionary<string, List<string>>)ied.Dso.GetPropertyValue("FilterInfo");
            Assert.Equal(new[] { "1", "2" }, filter.Single(f => f.Key.StartsWith("1*4630aa19")).Value);
            Assert.Contains("licence validation asked for IED1 (order code FDRA01S2LNNNNNNNNN)", output.ToString());
            Assert.Contains("hardware module IO8_100", output.ToString());

            // An IED whose licence filters are empty has no filter backup; the update still goes through.
            ied.Dso.SetPropertyValue("FilterInfo", new Dictionary<string, List<string>>());
            ied.Dso.SetPropertyValue("FilterInfoWithFlagNames", new Dictionary<string, List<string>>());
            using (Wizard tool = OpenLicenseUpdateTool(ied))
            {
                tool.Next();
                tool.Select("comboOrderCode_6", "S1");
                tool.Next();
                Assert.Empty(tool.AnsweringMessageBoxes(() => tool.Click("_buttonFinish")));
                Assert.True(tool.Closed);
            }
            Assert.Equal("FDRA01S1LNNNNNNNNN", ied.Dso.GetPropertyValue("OrderCode"));
        }

        /// <summary>REx 650 online: the set-up IED (order options file: IO16 in slot 100) is updated from the relay, which reports IO8 there; the module is replaced.</summary>
        [Fact]
        public void LicenseUpdateTool650OnlineReplacesTheHardwareTheRelayReports()
        {
            NavigatorObject ied = NewIed("REx 650");
            using (Wizard wizard = OpenConfigurationWizard(ied))
            {
                ToOrderOptionsPage(wizard);
                // What the page's browse button does with the file chosen in its file dialog.
                string file = Path.Combine(Package.ShippedPackage, "OrderOptions", "FDR_1.2_OrderOptions.xml");
                wizard.Control<TextBox>("textBoxOBP").Text = file;
                ((DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls.CPWizardPage)wizard.Page).AssociatedWizardMediator.ConfigWizardPropertyList["OrderOption"] = file;
                wizard.Next();
                Assert.Equal("Rack4", wizard.Control<ComboBox>("comboBoxHSOffPHousing").Text);
                wizard.Next();
                wizard.Click("_buttonFinish");
            }
            Assert.Equal("IO16_100", Model(ied).Housing.HardwareModules.Single().Name);

            ied.Dso.SetPropertyValue("SCLTechnicalKey", "RLY_A1");
            using (Wizard tool = OpenLicenseUpdateTool(ied))
            {
                tool.Control<RadioButton>("radioButtonOnlineUpdate").Checked = true;
                tool.Next();
                Assert.Equal("Order options", tool.PageTitle);
                tool.AnsweringMessageBoxes(() => tool.Control<Button>("buttonScanOrderOptions").PerformClick());
                tool.Next();
                Assert.Equal("Complete", tool.PageTitle);
                tool.Click("_buttonFinish");
                Assert.True(tool.Closed);
            }
            IHardwareModule module = Model(ied).Housing.HardwareModules.Single();
            Assert.Equal("IO8_100", module.Name);
            Assert.Equal(100, module.SlotIdentifier);
        }
    }
}
