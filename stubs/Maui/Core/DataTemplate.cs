// Stands in for Microsoft.Maui.Controls DataTemplate and DataTemplateSelector.
namespace Microsoft.Maui.Controls
{
    public partial class ElementTemplate
    {
        /// <summary>
        /// Creates content from a factory or a type's parameterless constructor, applies a
        /// DataTemplate's SetValue values to each BindableObject it creates, and lets a selector
        /// choose the template per item first.
        /// </summary>
        public ElementTemplate() { }
        public ElementTemplate(Type type) : this(() => Activator.CreateInstance(type)) => Type = type;
        public ElementTemplate(Func<object> loadTemplate) => LoadTemplate = loadTemplate;
        public Func<object> LoadTemplate { get; set; }
        internal Type Type { get; }

        public object CreateContent()
        {
            if (LoadTemplate == null) throw new InvalidOperationException("The template has nothing to create.");
            var content = LoadTemplate();
            if (this is DataTemplate dt && content is BindableObject bo)
            {
                foreach (var kv in dt.Values) bo.SetValue(kv.Key, kv.Value);
            }
            return content;
        }
    }

    public partial class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Type type) : base(type) { }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }
        public IDictionary<BindableProperty, object> Values { get; } = new Dictionary<BindableProperty, object>();
        public void SetValue(BindableProperty property, object value) => Values[property] = value;
    }

    public abstract partial class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var t = OnSelectTemplate(item, container);
            if (t is DataTemplateSelector) throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
            return t;
        }
        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public static class DataTemplateExtensions
    {
        public static DataTemplate SelectDataTemplate(this DataTemplate self, object item, BindableObject container)
            => self is DataTemplateSelector s ? s.SelectTemplate(item, container) : self;

        public static object CreateContent(this DataTemplate self, object item, BindableObject container)
            => self.SelectDataTemplate(item, container).CreateContent();
    }
}
