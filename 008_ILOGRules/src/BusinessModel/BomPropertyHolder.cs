/*
 * Reads, writes and resets properties of BOM elements. Each value is stored either as a resource
 * of the element's model or in the element's own property dictionary. Resources are used when the
 * model is localizable and the descriptor is localizable. Reads fall back to an inherited value
 * when the element holds none of its own, then to the descriptor default. When a model is present,
 * writes and resets run between BeginPropertiesUpdate and EndPropertiesUpdate. They also pass
 * through the model's changing and changed notifications, and the changing notification can veto
 * them. Without a model, the dictionary is changed directly.
 */
using System;
using System.Collections;
using ILOG.Rules.ComponentModel;

namespace ILOG.Rules.BusinessModel
{
  /// <summary>
  /// PropertyHolder for BomElements.
  /// </summary>
  public class BomPropertyHolder : PropertyHolder
  {
    protected override object GetPropertyValue(PropertyHolder.Descriptor descriptor, object component)
    {
      BomElement element = (BomElement)component;
      BomPropertyDescriptor prop = (BomPropertyDescriptor)descriptor;

      // The element's own value is read when the property is not inherited, or when the element
      // holds a value that could be reset. Otherwise the value comes from the inheritance source.
      bool needsLocal = !element.IsPropertyInherited(prop) || CanResetPropertyValue(descriptor, element);

      return needsLocal ? GetPropertyValueImpl(descriptor, element) : element.GetInheritedPropertyValue(prop);
    }

    private static object GetPropertyValueImpl(PropertyHolder.Descriptor descriptor, BomElement element)
    {
      BomModel model = element.Model;

      if (model != null && model.Localizable && descriptor.IsLocalizable)
      {
        string value = model.ResourceManager.GetResource(element, descriptor.Name, model.Language);
        // If the resource converts to null, the descriptor default is returned instead.
        return BomResourceHelper.ResourceToProperty(descriptor, value) ?? descriptor.DefaultValue;
      }

      // Passing false keeps a read from creating the dictionary. A missing dictionary or key
      // yields the default.
      IDictionary store = element.GetPropertyStore(false);
      return store == null || !store.Contains(descriptor.Name)
               ? descriptor.DefaultValue
               : store[descriptor.Name];
    }


    protected internal override void SetValueInternal(PropertyHolder.Descriptor descriptor, object component, object value)
    {
      SetPropertyValue(descriptor, component, value);
    }


    protected override void SetPropertyValue(PropertyHolder.Descriptor descriptor, object component, object value)
    {
      BomPropertyDescriptor prop = (BomPropertyDescriptor)descriptor;
      BomElement element = (BomElement)component;

      BomModel model = element.Model;
      if (model != null)
      {
        model.BeginPropertiesUpdate();
        try
        {
          if (prop.Validator != null)
          {
            // The validator may replace the value. The replaced value is what the model is asked
            // about, what is stored, and what is reported.
            value = prop.Validator(element, value);
          }
          // A false answer from the model skips both storage and the changed notification. The
          // finally block still closes the update bracket.
          if (model.OnElementPropertyChanging(element, descriptor.Name, value))
          {
            if (model.Localizable && prop.IsLocalizable)
            {
              string resourceValue = BomResourceHelper.PropertyToResource(prop, value);
              model.ResourceManager.SetResource(element, prop.Name, resourceValue, model.Language);
            }
            else // Non-localizable property
            {
              SetPropertyInStore(descriptor, element, value);
            }
            model.OnElementPropertyChanged(element, descriptor.Name);
          }
        }
        finally
        {
          // Runs even if validation or storage throws, so every BeginPropertiesUpdate is matched.
          model.EndPropertiesUpdate();
        }
      }
      else
      {
        // Without a model there is no validation, no notification and no resource storage.
        SetPropertyInStore(descriptor, element, value);
      }
    }

    private static void SetPropertyInStore(PropertyHolder.Descriptor descriptor, BomElement element, object propertyValue)
    {
      // Null removes the key instead of storing null, so a later read returns the default value
      // again.
      if (propertyValue == null)
      {
        // Remove the value in the store
        IDictionary store = element.GetPropertyStore(false);
        if (store != null)
        {
          store.Remove(descriptor.Name);
        }
      }
      else
      {
        // Set the value in the store
        element.GetPropertyStore(true)[descriptor.Name] = propertyValue;
      }
    }

    protected override bool CanResetPropertyValue(PropertyHolder.Descriptor descriptor, object component)
    {
      BomElement element = (BomElement)component;
      BomModel model = element.Model;
      if (model != null && model.Localizable && descriptor.IsLocalizable)
      {
        // For localized properties, a value exists only if a resource is set for the model's
        // current language.
        return model.ResourceManager.GetResource(element, descriptor.Name, model.Language) != null;
      }

      IDictionary store = element.GetPropertyStore(false);
      bool hasPropertyInStore = store != null && store.Contains(descriptor.Name);
      if (!hasPropertyInStore)
      {
        return false;
      }
      // An inherited property with a stored key counts as set even when it equals the default. The
      // local entry is what overrides the inherited value.
      if (((BomPropertyDescriptor)descriptor).IsInherited)
      {
        return true; 
      }

      object storedValue = store[descriptor.Name];
      // Otherwise a stored value equal to the default is not resettable. For example, a stored
      // false with a default of false gives false.
      return !Object.Equals(descriptor.DefaultValue, storedValue);
    }

    protected override void ResetPropertyValue(PropertyHolder.Descriptor descriptor, object component)
    {
      BomElement element = (BomElement)component;
      // Fetched without creating the dictionary, because a reset never needs one.
      IDictionary store = element.GetPropertyStore(false);

      BomModel model = element.Model;
      if (model != null)
      {
        model.BeginPropertiesUpdate();
        try
        {
          if (model.OnElementPropertyChanging(element, descriptor.Name, descriptor.DefaultValue))
          {
            if (model.Localizable && descriptor.IsLocalizable)
            {
              // Writing a null resource clears the localized value for the current language only.
              model.ResourceManager.SetResource(element, descriptor.Name, null, model.Language);
            }
            else // Non-localizable property
            {
              if (store != null)
              {
                store.Remove(descriptor.Name);
              }
            }
            model.OnElementPropertyChanged(element, descriptor.Name);
          }
        }
        finally
        {
          model.EndPropertiesUpdate();
        }
      }
      else if (store != null)
      {
        store.Remove(descriptor.Name);
      }
    }
  }
}
