namespace Grand.File
{
    /// <summary>
    /// Has no members; only the type itself is there to pass around.
    /// </summary>
    public class XmlWriteNode
    {
    }

    public class XmlReadNode
    {
    }
}
