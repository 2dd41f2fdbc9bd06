/*
 * Checks the skinning pieces: the singleton skin manager and its change event, and the skin
 * factory that finds skin classes through the current skin's namespace. It also covers the
 * behaviour factory that re-applies skins on each change, saved component state, the palette,
 * configuration, and the icon font. This test assembly serves as the skin assembly: SkinFactory
 * copies it under the file name the factory loads. LabelSkin, ButtonSkin and ButtonBehavior are
 * the classes found there.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using VALNEVIK.Huxley.UI.Framework.Test.Skins.Modern;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Skins
{
    public class SkinTests
    {
        [Fact]
        public void SkinManager_RaisesSkinChangedOncePerChange_AndFallsBackToModern()
        {
            // The singleton is shared with everything else in the process, so this test restores
            // it in finally.
            var manager = HuxleySkinManager.Instance;
            var raised = 0;
            EventHandler handler = (s, e) => raised++;
            manager.SkinChanged += handler;
            manager.SkinChanged += handler;
            try
            {
                manager.CurrentSkin = HuxleySkin.Modern;
                // The handler is added twice, and Modern is set twice. A count of one still
                // expects a single call for the one actual change.
                manager.CurrentSkin = HuxleySkin.Modern;
                var palette = manager.SkinPalette;

                Assert.Equal(1, raised);
                Assert.Equal(Color.FromArgb(0xa1, 0x30, 0xf5), palette.BrandStrong);
                Assert.Equal(24f, manager.SkinFont.H1.Size);
                Assert.Equal(GraphicsUnit.Pixel, manager.SkinFont.H1.Unit);

                // Switching to Controls raises once more but keeps the same palette object, so the
                // Modern palette still serves.
                manager.CurrentSkin = HuxleySkin.Controls;
                Assert.Equal(2, raised);
                Assert.Same(palette, manager.SkinPalette);
            }
            finally
            {
                manager.SkinChanged -= handler;
                // Setting NotSet leaves the singleton unset for other tests.
                manager.CurrentSkin = HuxleySkin.NotSet;
            }
        }

        [Fact]
        public void SkinFactory_FindsTheSkinOfTheCurrentSkinsNamespace_AndAppliesItsRules()
        {
            // A private manager instance keeps these skin changes away from the singleton.
            var manager = new HuxleySkinManager { CurrentSkin = HuxleySkin.Modern };
            var factory = SkinFactory(manager);
            using (var label = new Label { Text = "Total", Enabled = false })
            {
                var skin = factory.CreateSkin(label);
                Assert.IsType<LabelSkin>(skin);

                // Once adds "!" and Always sets the brand colour. The disabled rule comes later
                // and overrides the foreground colour.
                skin.Apply(label);
                Assert.Equal("Total!", label.Text);
                Assert.Equal(manager.SkinPalette.NeutralStrongestDisabled, label.ForeColor);

                label.Enabled = true;
                // Update is expected to skip the Once rule, so the text keeps a single "!".
                skin.Update(label);
                Assert.Equal("Total!", label.Text);
                Assert.Equal(manager.SkinPalette.BrandStrong, label.ForeColor);

                // The Color argument satisfies the argument rule, which sets the back colour.
                skin.Update(label, Color.Red);
                Assert.Equal(Color.Red, label.BackColor);

                manager.CurrentSkin = HuxleySkin.Controls;
                // Controls has no matching skin namespace, so an empty skin is expected.
                Assert.IsType<EmptySkin<Label>>(factory.CreateSkin(label));
            }
        }

        [Fact]
        public void BehaviorFactory_AttachesTheGenericBehaviour_WhichReskinsUntilTheComponentIsDisposed()
        {
            var manager = new HuxleySkinManager { CurrentSkin = HuxleySkin.Modern };
            var factory = new HuxleyBehaviorFactory(manager, SkinFactory(manager), new SkinConfiguration(), new DefaultTypeProvider());
            var label = new Label { Text = "Total" };

            // The first call attaches a behaviour and applies the skin. A second call on the same
            // label returns null.
            Assert.NotNull(factory.CreateBehaviorType(label));
            Assert.Equal("Total!", label.Text);
            Assert.Null(factory.CreateBehaviorType(label));

            // Leaving Modern and returning re-applies the skin, so Once runs again and gives
            // "Total!!".
            manager.CurrentSkin = HuxleySkin.Controls;
            manager.CurrentSkin = HuxleySkin.Modern;
            Assert.Equal("Total!!", label.Text);

            // After disposal, skin changes must no longer touch the label.
            label.Dispose();
            manager.CurrentSkin = HuxleySkin.Controls;
            manager.CurrentSkin = HuxleySkin.Modern;
            Assert.Equal("Total!!", label.Text);
        }

        [Fact]
        public void BehaviorFactory_PrefersTheComponentsOwnBehaviour_WhichRestoresOriginalsOnControlsSkin()
        {
            var manager = new HuxleySkinManager { CurrentSkin = HuxleySkin.Modern };
            var factory = new HuxleyBehaviorFactory(manager, SkinFactory(manager), new SkinConfiguration(), new DefaultTypeProvider());
            using (var button = new Button { Text = "OK" })
            {
                // The test assembly's ButtonBehavior is picked over the generic behaviour. It
                // saves "OK" before the skin writes "Styled", and switching to Controls puts the
                // saved text back.
                factory.CreateBehaviorType(button);
                Assert.Equal("Styled", button.Text);

                manager.CurrentSkin = HuxleySkin.Controls;
                Assert.Equal("OK", button.Text);
            }
        }

        [Fact]
        public void ComponentState_UpdatesTheSavedValueOfTheGivenProperty()
        {
            using (var label = new Label { ForeColor = Color.Black, BackColor = Color.Black })
            {
                // Each Store records the value at that moment, so the later change to White does
                // not alter the saved values. Update then replaces only the saved back colour.
                var state = new ComponentState<Label>(label).Store(l => l.ForeColor, (l, v) => l.ForeColor = v).Store(l => l.BackColor, (l, v) => l.BackColor = v);
                label.BackColor = Color.White;

                state.Update(l => l.BackColor, Color.Red);
                Assert.Equal(new object[] { Color.Black, Color.Red }, state.Select(r => r.Value));
            }
        }

        [Fact]
        public void ModernSkinPalette_DangerBaseIsARedBetweenItsNeighbours()
        {
            var palette = new ModernSkinPalette();

            // The base brightness must lie between its strong and weaker neighbours, and its hue
            // between zero and the weaker colour's hue.
            Assert.InRange(palette.DangerBase.GetBrightness(), palette.DangerStrong.GetBrightness(), palette.DangerWeaker.GetBrightness());
            Assert.InRange(palette.DangerBase.GetHue(), 0f, palette.DangerWeaker.GetHue());
        }

        [Fact]
        public void SkinConfiguration_TurnsSkinningOnPerScreenAndComponent()
        {
            // Each call returns the configuration, so the calls chain. Label was never turned on.
            var configuration = new SkinConfiguration().ScreenOn<Form>().ComponentOn(typeof(Button));

            Assert.True(configuration.IsScreenOn(typeof(Form)));
            Assert.True(configuration.IsComponentOn(typeof(Button)));
            Assert.False(configuration.IsComponentOn(typeof(Label)));
        }

        [Fact]
        public void FontManager_RegistersTheIconFont_AndFontIconsDrawItsGlyphs()
        {
            // Registration is undone in finally, so the font does not stay registered for other
            // tests.
            FontManager.Instance.Register(Fonts.SegoeIconsFile);
            try
            {
                var family = FontManager.Instance.GetFont(FontName.FluentSystemIcons);
                Assert.Equal(FontName.FluentSystemIcons, family.Name);
                Assert.Equal(FontIcons.ChevronDown, FontIcons.GetIcon(IconType.ChevronDown));

                using (var font = new Font(family, 20, GraphicsUnit.Pixel))
                using (var image = (Bitmap)FontIcons.CreateImageFromText(IconType.Print, font, Color.Black, 2, 3))
                {
                    // Sized to the measured glyph plus both paddings (libgdiplus under Mono does not paint private fonts).
                    Assert.True(image.Width > 2 + 3 && image.Height > 0);
                    // An icon with no glyph yields a 1 by 1 image.
                    using (var empty = FontIcons.CreateImageFromText(IconType.NotSet, font, Color.Black))
                        Assert.Equal(new Size(1, 1), empty.Size);
                }
            }
            finally
            {
                FontManager.Instance.UnregisterAll();
            }

            // After UnregisterAll, GetFont may return null, which ?. turns into a null name, or a
            // family with a different name.
            Assert.NotEqual(FontName.FluentSystemIcons, FontManager.Instance.GetFont(FontName.FluentSystemIcons)?.Name);
        }

        /// <summary>
        /// The skin factory reads skins from Huxley.UI.Component.Skin.dll beside the application: a copy of
        /// this assembly there, present only while the factory loads it, serves the skins below.
        /// </summary>
        private static HuxleySkinFactory SkinFactory(ISkinManager manager)
        {
            var copy = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Huxley.UI.Component.Skin.dll");
            // Overwrite is on, so a copy left over from an earlier run does not stop this copy.
            File.Copy(typeof(SkinTests).Assembly.Location, copy, true);
            try
            {
                return new HuxleySkinFactory(manager);
            }
            finally
            {
                File.Delete(copy);
            }
        }
    }

    /// <summary>
    /// Saves the button's text before skinning, so that switching to the Controls skin restores it.
    /// </summary>
    public class ButtonBehavior : StateComponentBehavior<Button>
    {
        public ButtonBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
        {
        }

        protected override void Store(ComponentState<Button> state)
        {
            state.Store(b => b.Text, (b, v) => b.Text = v);
        }
    }
}

namespace VALNEVIK.Huxley.UI.Framework.Test.Skins.Modern
{
    public class LabelSkin : BaseComponentSkin<Label>
    {
        public LabelSkin(ISkinManager skinManager) : base(skinManager)
        {
        }

        /// <summary>
        /// Rules appear in the order they are applied, so the disabled colour set by When replaces
        /// the brand colour set by Always.
        /// </summary>
        protected override IStyleDescriptor<Label> CreateDescriptor() => new StyleDescriptor<Label>()
            .Once(l => l.Text += "!")
            .Always(l => l.ForeColor = SkinPalette.BrandStrong)
            .When(l => !l.Enabled, l => l.ForeColor = SkinPalette.NeutralStrongestDisabled)
            .When((l, arg) => arg is Color, (l, arg) => l.BackColor = (Color)arg);
    }

    public class ButtonSkin : BaseComponentSkin<Button>
    {
        public ButtonSkin(ISkinManager skinManager) : base(skinManager)
        {
        }

        /// <summary>
        /// Sets the same text on every application, which is why ButtonBehavior's saved text is
        /// needed to restore the original.
        /// </summary>
        protected override IStyleDescriptor<Button> CreateDescriptor() => new StyleDescriptor<Button>().Always(b => b.Text = "Styled");
    }
}
