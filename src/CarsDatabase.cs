using UnityEngine;

public class CarsDatabase
{
    public string Name {get; private set;}
    public byte cR{get;set;}
    public byte cG { get; set; }
    public byte cB { get; set; }
    public byte nR { get; set; }
    public byte nG { get;set;}
    public byte nB { get;set;}

    public CarsDatabase()
    {

    }

    public CarsDatabase(string name,Color32 c1,Color32 c2)
    {
        Name = name;
        cR = c1.r;
        cG = c1.g;
        cB = c1.b;
        nR = c2.r;
        nG = c2.g;
        nB = c2.b;

        
    }

    /// <summary>
    /// Alpha is fixed at 1 on the 0–255 scale rather than stored, so every rebuilt colour shares
    /// that alpha.
    /// </summary>
    public Color32 getCColor()
    {
        return new Color32(cR, cG, cB, 1);
    }

    public Color32 getNColor()
    {
        return new Color32(nR, nG, nB, 1);
    }

    /// <summary>
    /// Copies only r, g and b; the alpha of the argument is dropped.
    /// </summary>
    public void setCColor(Color32 cColor)
    {
        cR = cColor.r;
        cG = cColor.g;
        cB = cColor.b;
    }

    public void setNColor(Color32 nColor)
    {
        nR = nColor.r;
        nG = nColor.g;
        nB = nColor.b;
    }

    /// <summary>
    /// Stores each channel under the name plus a suffix, so a car named "red" writes keys such as
    /// "red_cR"; readFromDB must use the same name to find them.
    /// </summary>
    public void writeToDB()
    {
        ZDatabase.Write(Name + "_cR", cR);
        ZDatabase.Write(Name + "_cG", cG);
        ZDatabase.Write(Name + "_cB", cB);

        ZDatabase.Write(Name + "_nR", nR);
        ZDatabase.Write(Name + "_nG", nG);
        ZDatabase.Write(Name + "_nB", nB);
        
    }

    /// <summary>
    /// A missing key reads as 0, and the byte cast keeps only the low eight bits, so a stored 300
    /// comes back as 44.
    /// </summary>
    public void readFromDB(string name)
    {
        Name = name;
        cR = (byte)ZDatabase.ReadInt(Name + "_cR",0);
        cG = (byte)ZDatabase.ReadInt(Name + "_cG", 0);
        cB = (byte)ZDatabase.ReadInt(Name + "_cB", 0);

        nR = (byte)ZDatabase.ReadInt(Name + "_nR", 0);
        nG = (byte)ZDatabase.ReadInt(Name + "_nG", 0);
        nB = (byte)ZDatabase.ReadInt(Name + "_nB", 0);
    }

}
