/*
 * Checks that SchemeTreeSynchronizer keeps TreeView nodes matching the scheme tree when UpdateTree
 * is called after each editor change. It also checks that node selection maps back to elements and
 * that TreeImagesManager picks image indices. The image list starts with nine fixed images, and
 * the manager appends more for elements whose image depends on their started state.
 */
using System.Drawing;
using System.Windows.Forms;
using MasterOpc.Configurator.GUI;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class TreeViewTests
	{
		[Fact]
		public void TreeViewFollowsTheTreeAfterEachChange()
		{
			Sample sample = new Sample();
			TreeView view = new TreeView();
			view.ImageList = new ImageList();
			// Nine blank bitmaps fill the fixed indices 0 to 8. The manager adds images from index
			// 9 onward, reaching 12 in total.
			for (int i = 0; i < 9; i++)
				view.ImageList.Images.Add(new Bitmap(16, 16));
			TreeImagesManager images = new TreeImagesManager(view.ImageList);
			SchemeTreeSynchronizer synchronizer = new SchemeTreeSynchronizer(view, sample, images);

			synchronizer.UpdateTree();
			// Node 0 is the root, and the port is its first child.
			TreeNode port = view.Nodes[0].Nodes[0];
			Assert.Equal("COM-порт", port.Text);
			TreeNode meter = port.Nodes[0];
			Assert.Equal(3, meter.Nodes.Count);

			sample.Select("COM-порт.Счётчик").Editor.Add(sample["COM-порт.Счётчик.Флаг"].Description);
			synchronizer.UpdateTree();
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг", "Флаг1" }, Texts(meter));

			sample.Select("COM-порт.Счётчик.Регистр1").Editor.Remove();
			synchronizer.UpdateTree();
			Assert.Equal(new string[] { "Регистр", "Флаг", "Флаг1" }, Texts(meter));

			view.SelectedNode = meter.Nodes[1];
			Assert.Same(sample["COM-порт.Счётчик.Флаг"], synchronizer.SelectedElement);
			Assert.Same(sample["COM-порт.Счётчик"], synchronizer.ParentOfSelected);

			Assert.Equal(2, view.Nodes[0].ImageIndex);
			Assert.Equal(3, meter.ImageIndex);
			// The root, devices and the gateway use fixed indices, while the port and tags get
			// appended ones (9 or higher).
			Assert.Equal(8, port.Nodes[1].ImageIndex);
			int stopped = port.ImageIndex;
			Assert.True(stopped >= 9);
			Assert.True(meter.Nodes[0].ImageIndex >= 9);
			sample["COM-порт"].IsStarted = true;
			sample.Root.IsStarted = true;
			// Starting the port gives it a different image, and the started root uses fixed index
			// 1.
			Assert.NotEqual(stopped, images.GetImageListIndex(sample["COM-порт"]));
			Assert.Equal(1, images.GetImageListIndex(sample.Root));
			Assert.Equal(12, view.ImageList.Images.Count);

			TreeView lone = new TreeView();
			new SchemeTreeSynchronizer(lone).UpdateTree();
			// A synchronizer with no container shows a single node with empty text.
			Assert.Equal("", ((TreeNode)Assert.Single(lone.Nodes)).Text);
		}

		static string[] Texts(TreeNode node)
		{
			string[] texts = new string[node.Nodes.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = node.Nodes[i].Text;
			return texts;
		}
	}
}
