/*
 * Tests the registries that map view types to containers and context types, containers to
 * controllers, notifications to listening views, business types to models, enum values to hidden
 * or disabled states, and names to decorator behaviours. Each test registers through static
 * AddMapping-style calls and reads back through the matching static getters. Within each registry,
 * the keys differ from test to test. The nested types are empty markers, or minimal
 * implementations of the card, user and behaviour interfaces that the registries take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Behaviour;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Contracts
{
    public class RegistryTests
    {
        private class Container { }
        private class DerivedContainer : Container { }
        private class Controller { }
        private class SpecialContext { }
        private class CustomerModel { }
        private class SupplierModel { }
        private class DashboardModel { }
        /// <summary>
        /// Reports CardType.Customer, which the model lookup is expected to use to choose
        /// CustomerModel over SupplierModel.
        /// </summary>
        private class Customer : ICustomer { public CardType Type => CardType.Customer; }
        private class UserRole : IUIUserRole { public string Role { get; set; } public string Description => ""; public bool IsSystem => false; }
        private class User : IUIUser { public int Id => 1; public string UserName => "u"; public IEnumerable<IUIUserRole> Roles { get; set; } }
        /// <summary>
        /// Does nothing before or after a site; only its identity matters to the test that
        /// registers it.
        /// </summary>
        private class Behaviour : IUIDecoratorBehaviour
        {
            public string Name => "b";
            public void BeforeSiteInvoke(Type owningType, string siteName, int siteDepth) { }
            public void AfterSiteInvoke(Type owningType, string siteName, int siteDepth) { }
            public IUIDecoratorBehaviour Clone() => new Behaviour();
        }

        [Fact]
        public void UIView_KeepsTheFirstMappingWithItsFlagsAndPermissions()
        {
            // The trailing arguments set SingleInstanceOnly, CheckInstanceForNew and the required
            // roles. The second mapping for the same view type is expected to be ignored.
            UIView.AddMapping(UIViewType.BuyingReceiptLine, typeof(Container), true, true, "Purchases", "Admin");
            UIView.AddMapping(UIViewType.BuyingReceiptLine, typeof(DerivedContainer));

            var mapping = UIView.GetViewType(UIViewType.BuyingReceiptLine);
            Assert.Equal(typeof(Container), mapping.DisplayContainer);
            Assert.True(mapping.SingleInstanceOnly && mapping.CheckInstanceForNew);
            // The permission list is written in brackets, comma-joined with no spaces.
            Assert.Equal("[Purchases,Admin]", mapping.PermissionListString);
        }

        [Fact]
        public void UIViewMapping_GrantsOnlyUsersHoldingARequiredRole()
        {
            // The collection initializer adds to the mapping's existing ACLPermissionRequired list
            // rather than replacing it.
            var mapping = new UIViewMapping { ACLPermissionRequired = { "Purchases" } };

            // Holding any one required role is enough: the first user has Purchases among other
            // roles, while the second has only Sales.
            Assert.True(mapping.IsUserInAnyRole(new User { Roles = new[] { new UserRole { Role = "Sales" }, new UserRole { Role = "Purchases" } } }));
            Assert.False(mapping.IsUserInAnyRole(new User { Roles = new[] { new UserRole { Role = "Sales" } } }));
        }

        [Fact]
        public void UIViewController_FindsControllersThroughABaseContainerAndRejectsADuplicate()
        {
            // Registered on the base container; a lookup through DerivedContainer is expected to
            // find it, and a second controller for the same pair throws.
            UIViewController.AddMapping(typeof(Container), typeof(Controller), "p");

            Assert.Equal("p", UIViewController.GetControllers(typeof(DerivedContainer))[typeof(Controller)]);
            var ex = Assert.Throws<HuxleyUIException>(() => UIViewController.AddMapping(typeof(Container), typeof(Controller), "q"));
            Assert.Equal(UIExceptionCode.DuplicateControllerForContainerMapping, ex.ExceptionCode);
        }

        [Fact]
        public void UIContextMapping_ReturnsTheLastContextTypeMapped()
        {
            // Unlike UIView, this registry lets a later mapping for the same view type replace the
            // earlier one.
            UIContextMapping.AddMapping(UIViewType.InventoryItemLineSales, typeof(object));
            UIContextMapping.AddMapping(UIViewType.InventoryItemLineSales, typeof(SpecialContext));

            Assert.Equal(typeof(SpecialContext), UIContextMapping.GetContextType(UIViewType.InventoryItemLineSales));
        }

        [Fact]
        public void UIViewTypeNotification_TellsWhichViewsListen()
        {
            UIViewTypeNotification.InjectUIViewTypeMappings(new List<KeyValuePair<Type, UIViewType>> { new KeyValuePair<Type, UIViewType>(typeof(Container), UIViewType.SellingCreditNoteLine) });
            UIViewTypeNotification.InjectViewTypeMappings(new List<KeyValuePair<Type, Type>> { new KeyValuePair<Type, Type>(typeof(DerivedContainer), typeof(Customer)) });
            UIViewTypeNotification.InjectUIViewTypeToUIViewTypeMappings(new List<KeyValuePair<UIViewType, UIViewType>> { new KeyValuePair<UIViewType, UIViewType>(UIViewType.BuyingCreditNoteLine, UIViewType.Employees) });

            // A view-type notification reaches the container registered for that view type.
            Assert.True(UIViewTypeNotification.ViewListensForChange(typeof(Container), new UINotificationArgs { ViewType = UIViewType.SellingCreditNoteLine }));
            Assert.True(UIViewTypeNotification.ViewListensForChange(typeof(DerivedContainer), new UINotificationArgs { NotifiedType = typeof(Customer) }));
            // Type-based listening is not inherited upward: DerivedContainer listens for Customer,
            // but its base Container does not.
            Assert.False(UIViewTypeNotification.ViewListensForChange(typeof(Container), new UINotificationArgs { NotifiedType = typeof(Customer) }));
            // An indirect open of BuyingCreditNoteLine lists Employees as the only listening view.
            Assert.Equal(UIViewType.Employees, UIViewTypeNotification.GetListeningFormsOnIndirectOpen(UIViewType.BuyingCreditNoteLine).Single());
        }

        [Fact]
        public void UIModel_PicksTheModelOfACardByItsCardType()
        {
            UIModel.AddMapping(typeof(CustomerModel), typeof(ICustomer));
            UIModel.AddMapping(typeof(SupplierModel), typeof(ISupplier));

            // Lookup by business instance returns the matching model types, and lookup by model
            // type returns its business type.
            Assert.Equal(new[] { typeof(CustomerModel) }, UIModel.GetUIModelTypeForBusinessObjectType(new Customer()));
            Assert.Equal(typeof(ISupplier), UIModel.GetBusinessObjectTypeForUIModelType(typeof(SupplierModel)));
        }

        [Fact]
        public void UIModel_LookupPassesOverAModelWithNoBusinessType()
        {
            UIModel.AddMapping(typeof(DashboardModel), null);

            // With a null-business-type mapping registered, a type nobody mapped still yields null
            // rather than throwing.
            Assert.Null(UIModel.GetUIModelTypeForBusinessObjectType(typeof(IDisposable)));
        }

        private enum Option { Shown, Hidden }

        [Fact]
        public void EnumValueRegistries_HideAndDisableOnlyForTheirProfileOrRole()
        {
            // Hidden only for this product and region pair; the same product in another region is
            // not affected.
            ProfilesToRemoveEnumValues.AddMapping(Option.Hidden, ProductCode.Basics, ComplianceRegion.NZ);
            // Roles are plain integers: role 7 disables the value, role 8 does not, and a value
            // never registered is disabled for no role.
            RolesToDisableEnumValues.AddMapping(Option.Hidden, 7);

            Assert.True(ProfilesToRemoveEnumValues.HasMappingForEnumProduct(Option.Hidden, ProductCode.Basics, ComplianceRegion.NZ));
            Assert.False(ProfilesToRemoveEnumValues.HasMappingForEnumProduct(Option.Hidden, ProductCode.Basics, ComplianceRegion.AU));
            Assert.True(RolesToDisableEnumValues.HasMappingForRole(Option.Hidden, 7));
            Assert.False(RolesToDisableEnumValues.HasMappingForRole(Option.Hidden, 8));
            Assert.False(RolesToDisableEnumValues.HasMappingForAnyRole(Option.Shown));
        }

        [Fact]
        public void DecoratorBehaviours_KeepTheFirstBehaviourForAName()
        {
            var first = new Behaviour();
            // A second add under the same name leaves the first behaviour in place, and an unknown
            // name gives null.
            DecoratorBehaviours.AddBehaviour("RegistryTests.first", first);
            DecoratorBehaviours.AddBehaviour("RegistryTests.first", new Behaviour());

            Assert.Same(first, DecoratorBehaviours.GetBehaviour("RegistryTests.first"));
            Assert.Null(DecoratorBehaviours.GetBehaviour("RegistryTests.none"));
        }
    }
}
