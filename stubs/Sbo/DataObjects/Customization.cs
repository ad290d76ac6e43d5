// Stand-in for the maker's framework (Fensanix.Foundation): the screen customizations of the workflows.
using System.Collections.Generic;

namespace Fensanix.Foundation.Data.Sbo.DataObjects
{
    /// <summary>What saving must do with a customization or one of its items.</summary>
    public enum CustomizationState
    {
        Unchanged,
        New,
        Change,
        Deleted,
    }

    /// <summary>A customization of a workflow, a screen of it or a control on that screen, with its items.</summary>
    public class Customization
    {
        /// <summary>The key of the stored row; null while not stored.</summary>
        public int? InternalKey { get; set; }

        /// <summary>The workflow path, its parts separated by '|'.</summary>
        public string WorkflowId { get; set; }

        public string WorkflowName { get; set; }

        public string ScreenId { get; set; }

        public string ControlId { get; set; }

        public CustomizationState State { get; private set; }

        public List<CustomizationItem> CustomizationItems { get; } = new List<CustomizationItem>();

        /// <summary>A new customization stays New when it changes; Deleted always wins.</summary>
        public void SetState(CustomizationState state)
        {
            if (!(State == CustomizationState.New && state == CustomizationState.Change))
            {
                State = state;
            }
        }

        /// <summary>Marks the item deleted; it stays in the list until the customizations are saved.</summary>
        public void DeleteCustomizationItem(CustomizationItem item)
        {
            item.State = CustomizationState.Deleted;
            SetState(CustomizationState.Change);
        }
    }

    /// <summary>One setting of a customization, for everybody or for one user group or user.</summary>
    public class CustomizationItem
    {
        /// <summary>The key of the stored row; null while not stored.</summary>
        public int? InternalKey { get; set; }

        public CustomizationState State { get; set; }

        public bool Active { get; set; }

        public bool Visible { get; set; }

        public string DefaultButtonId { get; set; }

        /// <summary>Seconds; null or 0 means none.</summary>
        public int? Timeout { get; set; }

        public int? UserGroupId { get; set; }

        public int? UserId { get; set; }

        public int? UserQueryId { get; set; }

        public string UserQueryName { get; set; }

        public string UserQueryEventType { get; set; }

        public string UserQuery { get; set; }
    }
}
