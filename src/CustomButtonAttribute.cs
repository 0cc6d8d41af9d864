  /*
   * Defines an attribute that stores an optional name, defaulting to null.
   */
  using System;

  public class CustomButtonAttribute : Attribute
  {
    public CustomButtonAttribute(string name = null)
    {
      this.Name = name;
    }

    public string Name { get; set; }
  }
