using System;
using System.Linq;
using System.Reflection;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Skins
{
    public class ScratchTests
    {
        [Fact]
        public void Scratch()
        {
            var types = new DefaultTypeProvider().GetTypes(typeof(IComponentBehavior<>)).ToList();
            var msg = string.Join("\n", types.Select(t => t.FullName + " " + (t.Assembly == typeof(IComponentBehavior<>).Assembly)));
            var asms = Assembly.GetExecutingAssembly().InApplication("Huxley.UI").Select(a => a.Location + " same=" + (a == typeof(IComponentBehavior<>).Assembly || a == typeof(ScratchTests).Assembly));
            Assert.True(false, msg + "\n" + string.Join("\n", asms) + "\n" + typeof(DefaultTypeProvider).Assembly.Location);
        }
    }
}
