/// <summary>Constructed by the import pages; they read nothing from it.</summary>
public class TransctionDescription
{
}
