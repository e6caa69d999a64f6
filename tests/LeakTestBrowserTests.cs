/*
 * Checks folder-name validation and cut-and-paste moves in the leak test browser, each against a
 * temporary folder. xUnit makes a new instance for each test, so each gets its own m_Root, and
 * Dispose deletes it afterwards. Move opens a browser on that root on the UI thread, selects
 * folders by walking the tree one path part at a time, cuts, pastes and closes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class LeakTestBrowserTests : IDisposable
    {
        private ProgramFixture m_Program;
        // A database folder of the test's own.
        private string m_Root = Path.Combine( Path.GetTempPath(), "LeakTestBrowserTests " + Guid.NewGuid().ToString( "N" ) );

        public LeakTestBrowserTests( ProgramFixture program )
        {
            m_Program = program;
        }

        /// <summary>
        /// Deletes the whole tree, including anything a failed move left behind.
        /// </summary>
        public void Dispose()
        {
            if ( Directory.Exists( m_Root ) )
                Directory.Delete( m_Root, true );
        }

        /// <summary>
        /// Paths use '/' between parts, which Path.Combine keeps as they are.
        /// </summary>
        private string PathOf( string folder )
        {
            return Path.Combine( m_Root, folder );
        }

        /// <summary>
        /// Gives null when the field is not a T, and throws when no such field exists.
        /// </summary>
        private static T Field<T>( object owner, string name ) where T : class
        {
            return owner.GetType().GetField( name, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( owner ) as T;
        }

        /// <summary>Cuts folder from and pastes it into folder to with the browser's menu.</summary>
        private void Move( string from, string to )
        {
            m_Program.OnUi( () => {
                LeakTestBrowser browser = new LeakTestBrowser( m_Root, true );
                browser.Show();
                TreeView tree = Field<TreeView>( browser, "treeViewFolders" );
                // For "Main St/Valve" the walk starts at the first top-level node, takes its child
                // "Main St", then that node's child "Valve"; First throws if any part is missing.
                Func<string, TreeNode> node = folder => folder.Split( '/' ).Aggregate( tree.Nodes[0], ( parent, name ) => parent.Nodes.Cast<TreeNode>().First( n => n.Text == name ) );
                tree.SelectedNode = node( from );
                Field<ToolStripItem>( browser, "toolStripMenuItemCut" ).PerformClick();
                tree.SelectedNode = node( to );
                Field<ToolStripItem>( browser, "toolStripMenuItemPaste" ).PerformClick();
                browser.Close();
            } );
        }

        [Fact]
        public void FolderNameWithAnIllegalCharacterIsRefused()
        {
            Assert.False( LeakTestBrowser.IsValidFolderName( "Main St/No 4" ) );
            Assert.True( LeakTestBrowser.IsValidFolderName( "Main St No 4" ) );
        }

        [Fact]
        public void FolderMovedIntoItsOwnSubfolderStaysWhereItIs()
        {
            Directory.CreateDirectory( PathOf( "Main St/Valve" ) );
            File.WriteAllText( PathOf( "Main St/notes.txt" ), "Valve chamber" );

            // Pasting a folder into one of its own subfolders.
            Move( "Main St", "Main St/Valve" );

            Assert.True( File.Exists( PathOf( "Main St/notes.txt" ) ) );
            // No nested copy is made, and the original files stay where they were.
            Assert.False( Directory.Exists( PathOf( "Main St/Valve/Main St" ) ) );
        }

        [Fact]
        public void FolderMovedOntoOneOfTheSameNameKeepsEachSubfolderInPlace()
        {
            Directory.CreateDirectory( PathOf( "Main St/North/Test 1" ) );
            Directory.CreateDirectory( PathOf( "Main St/South/Test 2" ) );
            // The destination already holds a "Main St" with a different subfolder, so the two
            // folders of that name have to merge.
            Directory.CreateDirectory( PathOf( "2026/Main St/East" ) );

            Move( "Main St", "2026" );

            Assert.True( Directory.Exists( PathOf( "2026/Main St/North/Test 1" ) ) );
            Assert.True( Directory.Exists( PathOf( "2026/Main St/South/Test 2" ) ) );
            Assert.False( Directory.Exists( PathOf( "Main St" ) ) );
        }
    }
}
