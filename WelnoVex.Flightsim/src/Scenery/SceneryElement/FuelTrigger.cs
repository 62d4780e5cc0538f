using System;
using System.ComponentModel;
using ProtoBuf;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.General;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
  [Serializable]
  [ProtoContract]
	public sealed  class FuelTrigger : SceneryBase
	{
    /// <summary>
    /// Field order follows the bit pairs of the service word: av073 takes bits 0–1, av087 bits 2–3,
    /// and so on up to jet5 in bits 24–25.
    /// </summary>
    [ProtoMember(1)]
    private FuelAvailability av073;
    [ProtoMember(2)]
    private FuelAvailability av087;
    [ProtoMember(3)]
    private FuelAvailability av100;
    [ProtoMember(4)]
    private FuelAvailability av130;
    [ProtoMember(5)]
    private FuelAvailability av145;
    [ProtoMember(6)]
    private FuelAvailability mogas;
    [ProtoMember(7)]
    private FuelAvailability jet;
    [ProtoMember(8)]
    private FuelAvailability jeta;
    [ProtoMember(9)]
    private FuelAvailability jeta1;
    [ProtoMember(10)]
    private FuelAvailability jetap;
    [ProtoMember(11)]
    private FuelAvailability jetb;
    [ProtoMember(12)]
    private FuelAvailability jet4;
    [ProtoMember(13)]
    private FuelAvailability jet5;
    private int vertexCount;

		public FuelTrigger(string objectName, byte[] rawData, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);

			// Records of zero or one byte are not decoded, which leaves every grade at the enum's
			// default value and adds no vertices.
			if (rawData.Length > 1)
			{
				Decompile(rawData);
			}
		}
    public FuelTrigger()
    {
    	constructor(string.Empty);
    }
    private void constructor(string objectName)
    {
      this.type = SceneryObjectType.FuelTrigger;
      Constructor(objectName);
      compiler = FSCompiler.BGLComp;
    }
    public override string Code(FileType fileType)
    {
      if (skipCompile)
        return String.Empty;

      XmlCode code = new XmlCode(false);

      //
      // Compile services
      //
      code.OpenElement("Fuel");
      // The 73 grade is written unconditionally; each later grade is written only when its value
      // differs from NO.
      code.Attribute("type", "73", false);
      code.CloseElement("availability", av073.ToString());

      if(av087!=WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "87", false);
        code.CloseElement("availability", av087.ToString());
      }
      if (av100 != WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "100", false);
        code.CloseElement("availability", av100.ToString());
      }
      if (av130 != WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "130", false);
        code.CloseElement("availability", av130.ToString());
      }
      if (av145 != WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "145", false);
        code.CloseElement("availability", av145.ToString());
      }
      if ( mogas!= WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "MOGAS", false);
        code.CloseElement("availability", mogas.ToString());
      }
      if ( jet!= WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "JET", false);
        code.CloseElement("availability", jet.ToString());
      }
      if (jeta != WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "JETA", false);
        code.CloseElement("availability", jeta.ToString());
      }
      if (jeta1 != WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "JETA1", false);
        code.CloseElement("availability", jeta1.ToString());
      }
      if (jetap != WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "JETAP", false);
        code.CloseElement("availability", jetap.ToString());
      }
      if (jetb != WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "JETB", false);
        code.CloseElement("availability", jetb.ToString());
      }
      if (jet4 != WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "JET4", false);
        code.CloseElement("availability", jet4.ToString());
      }

      if (jet5 != WelnoVex.Flightsim.Enumerations.FuelAvailability.NO)
      {
        code.OpenElement("Fuel");
        code.Attribute("type", "JET5", false);
        code.CloseElement("availability", jet5.ToString());
      }
       
      //
      // Compile Vertex list
      //
      foreach (SceneryBase o in this.items)
        code.Include(o.Code( fileType));


      return code.Output;
    }
    public override void Decompile(byte[] rawData)
    {
      // The base decoder runs first; getServices then reads the service word at offset 0, and the
      // vertex count comes from offset 4.
      base.Decompile(rawData);
      //
      // Services
      //
      getServices(rawData);

      //
      // Vertex Count
      //
      this.vertexCount = System.BitConverter.ToInt32(rawData, 4);

      //
      // Get points, note that each vertex point is 8 bytes
      //
      int vertexOffset = 8;
      // Vertex i takes the 8 bytes at 8 + 8 * i; with a count of 3 the children come from bytes
      // 8–15, 16–23 and 24–31, are named Vertex 0 to Vertex 2, and get this.offset plus that
      // position as their own offset.
      for(int i=0;i<this.vertexCount;i++)
      {
        SceneryBase vertex = ObjectFactory.New(SceneryObjectType.BiasVertex,"Vertex " + i.ToString(),ByteArray.Get(rawData, vertexOffset, 8),this.offset+vertexOffset, this);

        // Appending keeps the vertices in file order, which is the order in which Code writes
        // them.
        this.items.Add(vertex);

        vertexOffset+=8;
      }
    }
    private void getServices(byte[] rawData)
    {
      UInt32 services = System.BitConverter.ToUInt32(rawData, 0);

      // Grades whose bits are zero are never assigned and stay at the enum's default value.
      FuelAvailability[] avail = new FuelAvailability[13];
      
      // The mask starts on bits 0–1 and moves two bits left per grade, so pass i tests bits 2i and
      // 2i+1.
      Int64 mask = 0x00000003;

      for (int i = 0; i < 13; i++ )
      {
        int fuel;
        //
        // Got some fuel of type n
        //
        if ((fuel = (int)(services & mask)) != 0)
        {
          // The masked bits are still in their original position, so shifting right by 2i gives a
          // code from 1 to 3; for example, with services 0x0000000C, pass 1 masks 0xC and shifts
          // it right by 2 to get 3.
          fuel >>= i*2;
          avail[i] = (FuelAvailability)fuel;
        }

        mask <<= 2;
      }
      // The array index order must match both the bit-pair order of the service word and the order
      // in which Code writes the grades.
      this.av073 = avail[0];
      this.av087 = avail[1];
      this.av100 = avail[2];
      this.av130 = avail[3];
      this.av145 = avail[4];
      this.mogas = avail[5];
      this.jet = avail[6];
      this.jeta = avail[7];
      this.jeta1 = avail[8];
      this.jetap = avail[9];
      this.jetb = avail[10];
      this.jet4 = avail[11];
      this.jet5 = avail[12];
    }
    #region Public Properties
    //
    // Public Properties
    //
    [Category("Services")]
    public FuelAvailability AV073
    {
      get
      {
        return av073;
      }
      set
      {
        av073 = value;
      }
    }

    [Category("Services")]
    public FuelAvailability AV087
    {
      get
      {
        return av087;
      }
      set
      {
        av087 = value;
      }
    }

    [Category("Services")]
    public FuelAvailability AV100
    {
      get
      {
        return av100;
      }
      set
      {
        av100 = value;
      }
    }

    [Category("Services")]
    public FuelAvailability AV130
    {
      get
      {
        return av130;
      }
      set
      {
        av130 = value;
      }
    }
    [Category("Services")]
    public FuelAvailability AV145
    {
      get
      {
        return av145;
      }
      set
      {
        av145 = value;
      }
    }

    [Category("Services")]
    public FuelAvailability MOGAS
    {
      get
      {
        return mogas;
      }
      set
      {
        mogas = value;
      }
    }

    [Category("Services")]
    public FuelAvailability JET
    {
      get
      {
        return jet;
      }
      set
      {
        jet = value;
      }
    }

    [Category("Services")]
    public FuelAvailability JETA
    {
      get
      {
        return jeta;
      }
      set
      {
        jeta = value;
      }
    }

    [Category("Services")]
    public FuelAvailability JETA1
    {
      get { return jeta1; }
      set { jeta1 = value; }
    }

    [Category("Services")]
    public  FuelAvailability JETAP
    {
      get { return jetap; }
      set { jetap = value; }
    }

    [Category("Services")]
    public FuelAvailability JETB
    {
      get
      {
        return jetb;
      }
      set
      {
        jetb = value;
      }
    }

    [Category("Services")]
    public FuelAvailability JET4
    {
      get { return jet4; }
      set { jet4 = value; }
    }
    [Category("Services")]
    public FuelAvailability JET5
    {
      get { return jet5; }
      set { jet5 = value; }
    }
    #endregion
	}
}
