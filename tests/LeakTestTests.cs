/*
 * Edits leak tests through the running program's own controls, then checks what is saved, reopened
 * and marked as changed, including a material added to Materials.xml. Control reads private fields
 * by reflection. NewLeakTest clicks New and answers any modal prompt with No, and Browse opens the
 * browser dialog, runs an action on it and waits for it to close. Files written under the database
 * location are deleted or restored in finally, and a fresh leak test is started so later tests do
 * not inherit this one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class LeakTestTests
    {
        private ProgramFixture m_Program;

        public LeakTestTests( ProgramFixture program )
        {
            m_Program = program;
        }

        private static T Control<T>( object owner, string name ) where T : class
        {
            return owner.GetType().GetField( name, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( owner ) as T;
        }

        private LeakTest CurrentLeakTest()
        {
            return Control<LeakTest>( m_Program.MainForm, "m_LeakTest" );
        }

        /// <summary>File › New, answering No if it asks to save the test in hand.</summary>
        private void NewLeakTest()
        {
            // The old object is kept so that a new test is recognised by reference, not by
            // content.
            LeakTest old = CurrentLeakTest();
            // The menu is disabled while a test is being analysed, as after Open.
            Assert.True( m_Program.WaitFor( () => m_Program.Field<ToolStripItem>( "toolStripMenuItemNew" ).Enabled, 30000 ) );
            m_Program.Click( "toolStripMenuItemNew" );
            Assert.True( m_Program.WaitFor( () => {
                // The forms are copied first, because a form closes when its DialogResult is set,
                // which changes OpenForms while it is being read.
                foreach ( Form form in Application.OpenForms.Cast<Form>().ToArray() )
                    if ( form.Modal )
                        form.DialogResult = DialogResult.No;
                return CurrentLeakTest() != old;
            }, 10000 ) );
        }

        /// <summary>Brings a details tab to the front, as clicking it does.</summary>
        private void ShowTab( string tabPage )
        {
            // Callers run this inside OnUi, since it changes controls.
            m_Program.Field<TabControl>( "tabControlDetails" ).SelectedTab = m_Program.Field<TabPage>( tabPage );
        }

        /// <summary>Opens the leak test browser from a menu item and runs pick on it.</summary>
        private void Browse( string menuItem, Action<LeakTestBrowser> pick )
        {
            m_Program.Click( menuItem );
            // The dialog is found by its form name, and pick runs on the UI thread; the wait after
            // it relies on pick pressing a button that closes the dialog.
            Assert.True( m_Program.WaitFor( () => Application.OpenForms["LeakTestBrowser"] != null, 10000 ) );
            m_Program.OnUi( () => pick( (LeakTestBrowser)Application.OpenForms["LeakTestBrowser"] ) );
            Assert.True( m_Program.WaitFor( () => Application.OpenForms["LeakTestBrowser"] == null, 10000 ) );
        }

        [Fact]
        public void LeakTestWithATwoSectionPipeAndNotesIsSavedAndOpenedAgain()
        {
            // A unique name keeps runs from clashing in the shared database folder.
            string name = "LeakTestTests " + Guid.NewGuid().ToString( "N" );
            // GetDatabaseLocation joins its parts with backslashes, which are turned into '/' here
            // so that the path also works where backslash is not a separator.
            string folder = Path.Combine( Configuration.GetDatabaseLocation().Replace( '\\', '/' ), name );
            PipeEditor pipeEditor = m_Program.Field<PipeEditor>( "pipeEditor" );
            ManualResetEvent heartbeat = new ManualResetEvent( false );
            BaseStation.OnHeartbeatDelegate onHeartbeat = ( red, blue, type ) => heartbeat.Set();
            try
            {
                NewLeakTest();
                m_Program.OnUi( () => {
                    ShowTab( "tabPagePipe" );
                    Control<Button>( pipeEditor, "valmebexButtonAdd" ).PerformClick();
                    Control<TextBox>( pipeEditor, "textBoxLength" ).Text = "300";
                    // The handler is added after the edits, so the heartbeat awaited next comes
                    // after them.
                    m_Program.BaseStation.OnHeartbeatEvent += onHeartbeat;
                } );
                // The edits wait for Apply across a heartbeat, which reports the base station's sensor.
                Assert.True( heartbeat.WaitOne( 5000 ) );
                m_Program.OnUi( () => {
                    Control<Button>( pipeEditor, "buttonApply" ).PerformClick();
                    ShowTab( "tabPageNotes" );
                    Notes notes = m_Program.Field<Notes>( "m_LeakTestNotes" );
                    Control<TextBox>( notes, "tbOperator" ).Text = "Jones";
                    Control<RichTextBox>( notes, "richTextBoxNotes" ).Text = "Valve chamber";
                    Control<Button>( notes, "buttonApply" ).PerformClick();
                } );
                Browse( "toolStripMenuItemSaveAs", browser => {
                    Control<TextBox>( browser, "m_tbLeakTestName" ).Text = name;
                    Control<Button>( browser, "buttonSave" ).PerformClick();
                } );
                Assert.True( m_Program.WaitFor( () => File.Exists( Path.Combine( folder, "LeakTest.xml" ) ), 10000 ) );

                NewLeakTest();
                Browse( "toolStripMenuItemOpen", browser => {
                    TreeView tree = Control<TreeView>( browser, "treeViewFolders" );
                    // Only the root's direct children are searched, since Save As put the test
                    // straight under the database root.
                    foreach ( TreeNode node in tree.Nodes[0].Nodes )
                        if ( node.Text == name )
                            tree.SelectedNode = node;
                    Control<Button>( browser, "buttonOpen" ).PerformClick();
                } );
                Assert.True( m_Program.WaitFor( () => CurrentLeakTest().Name == name, 10000 ) );
                LeakTest opened = CurrentLeakTest();
                // Two sections are expected, a 500 one ahead of the 300 typed in, so the added
                // section was kept behind the first.
                Assert.Equal( new[] { 500.0, 300.0 }, opened.PipeModel.PipeSections.ConvertAll( section => section.Length ) );
                Assert.Equal( "Jones", opened.Notes.Operator );
                Assert.Equal( "Valve chamber", opened.Notes.Comments );
            }
            finally
            {
                // Cleanup runs even after a failure: the handler is removed, the saved folder
                // deleted and a fresh test started.
                m_Program.BaseStation.OnHeartbeatEvent -= onHeartbeat;
                if ( Directory.Exists( folder ) )
                    Directory.Delete( folder, true );
                NewLeakTest();
            }
        }

        [Fact]
        public void NotesOnlyEditIsAnUnsavedChangeThatSaveWrites()
        {
            RecordedTest test = new RecordedTest( m_Program );
            string comment = "Notes " + Guid.NewGuid().ToString( "N" );
            m_Program.OnUi( () => {
                ShowTab( "tabPageNotes" );
                Notes notes = m_Program.Field<Notes>( "m_LeakTestNotes" );
                Control<RichTextBox>( notes, "richTextBoxNotes" ).Text = comment;
                Control<Button>( notes, "buttonApply" ).PerformClick();
            } );
            // HasChanges is read on the UI thread, like the controls that set it.
            Assert.True( m_Program.OnUi( () => test.LeakTest.HasChanges() ) );

            m_Program.Click( "toolStripMenuItemSave" );

            Assert.True( m_Program.WaitFor( () => !test.LeakTest.HasChanges(), 10000 ) );
            // The saved file lies in the test's own folder and must now hold the new comment.
            Assert.Contains( comment, File.ReadAllText( Path.Combine( test.LeakTest.GetFolderName(), "LeakTest.xml" ) ) );
        }

        [Fact]
        public void MaterialAddedInTheEditorIsWrittenToMaterialsXmlAndReadBack()
        {
            // Materials.xml is shared with every run on this machine, so it is put back afterwards.
            string file = Path.Combine( Configuration.GetDatabaseLocation().Replace( '\\', '/' ), "Materials.xml" );
            // Null records that no file existed, so finally deletes the file instead of writing it
            // back.
            string before = File.Exists( file ) ? File.ReadAllText( file ) : null;
            string name = "MaterialEditorTest " + Guid.NewGuid().ToString( "N" );
            try
            {
                NewLeakTest();
                m_Program.OnUi( () => {
                    ShowTab( "tabPagePipe" );
                    PipeEditor pipeEditor = m_Program.Field<PipeEditor>( "pipeEditor" );
                    Control<Button>( pipeEditor, "buttonEdit" ).PerformClick();
                    MaterialEditor editor = Control<MaterialEditor>( pipeEditor, "m_MaterialEditorControl" );
                    Control<Button>( editor, "valmebexButtonMaterialAdd" ).PerformClick();
                    TextBox textBoxName = Control<TextBox>( editor, "textBoxName" );
                    textBoxName.Text = name;
                    // OnLeave is protected, so it is called by reflection to run the same handlers
                    // as when focus leaves the box, before Apply reads the name.
                    typeof( Control ).GetMethod( "OnLeave", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( textBoxName, new object[] { EventArgs.Empty } );
                    Control<Button>( editor, "buttonApply" ).PerformClick();
                    Control<Button>( editor, "buttonCancel" ).PerformClick();
                } );
                // Apply must already have written the name as a Name element.
                Assert.Contains( "<Name>" + name + "</Name>", File.ReadAllText( file ) );

                // A new leak test loads the materials from the file again.
                NewLeakTest();
                Assert.Contains( Material.Current, material => material.Name == name );

                // A restart counts new ids from the start again; a new material still gets one of its own.
                int id = Material.Current.First( material => material.Name == name ).Type;
                typeof( Material ).GetField( "M_NextId", BindingFlags.Static | BindingFlags.NonPublic ).SetValue( null, id );
                int newId = Material.NewMaterial().Type;
                Assert.DoesNotContain( Material.Current, material => material.Type == newId );
            }
            finally
            {
                // Puts Materials.xml back as it was, or removes it if the test made it, then
                // starts a fresh test so the materials are loaded again.
                if ( before == null )
                    File.Delete( file );
                else
                    File.WriteAllText( file, before );
                NewLeakTest();
            }
        }
    }
}
