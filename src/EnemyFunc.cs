/*
 * Holds one named enemy routine as an ordered list of steps, reads and writes it in a tagged
 * big-endian byte format, and emits it as a Lua function. Both constructors seed the list with a
 * Base item first and a Proc item last. Loading inserts steps before the last item, and saving and
 * Lua output walk only the items between the first and last. Option lists for editing come from
 * the owning EnemyManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class EnemyFunc
{
	/// <summary>
	/// The limit counts the Base and Proc items too, so at most 298 steps fit between them.
	/// </summary>
	private const int MAX_FUNCITEM = 300;
	/// <summary>
	/// These values are the tag bytes stored in saved data, so changing them changes how existing
	/// data is read.
	/// </summary>
	private enum SaveIdEnum
	{
		Name = 0,
		Item,
	}
	
	public EnemyManager		manager;

	public string				name;
	public string				luaName;
	public List<EnemyFuncItem>	item = new List<EnemyFuncItem>();

	/// <summary>
	/// Leaves name and luaName unset; ConvertFunc can fill name from saved data, but luaName is
	/// only set by the other constructor.
	/// </summary>
	public EnemyFunc(EnemyManager aManager)
	{
		this.manager = aManager;
		
		EnemyFuncItem baseItem = EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base,0);
		EnemyFuncItem procItem = EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc,0);
		item.Add(baseItem);
		item.Add(procItem);
		
	}
	public EnemyFunc(EnemyManager aManager,string aName,string aLuaName)
	{
		this.manager = aManager;
		this.name = aName;
		this.luaName = aLuaName;
		
		EnemyFuncItem baseItem = EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base,0);
		EnemyFuncItem procItem = EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc,0);
		item.Add(baseItem);
		item.Add(procItem);
		
	}
	public void ConvertFunc(byte[] aBin)
	{
		// Starts at 1 because the first byte is a header that ConvertBinary writes as 0, not a
		// tag.
		int readIndex = 1;
		ushort readshort;
		System.Text.Encoding enc = System.Text.Encoding.UTF8;

		
		for(;readIndex<aBin.Length;)
		{
			SaveIdEnum id = (SaveIdEnum)aBin[readIndex++];
			switch(id)
			{
			case SaveIdEnum.Name:
				// Big-endian length: bytes 0x00 0x05 give 5, and the next 5 bytes are the UTF-8
				// name.
				readshort = (ushort)((aBin[readIndex]<<8)+aBin[readIndex+1]);
				readIndex += 2;
				byte[] tempData = new byte[readshort];
				Array.Copy(aBin,readIndex,tempData,0,readshort);
				this.name = enc.GetString(tempData);
				readIndex += readshort;
				break;
			case SaveIdEnum.Item:
				// Step count, then for each step a type byte, a two-byte subtype, an option-count
				// byte and the options.
				readshort = (ushort)((aBin[readIndex]<<8)+aBin[readIndex+1]);
				readIndex += 2;
				for(int i=0;i<readshort;i++)
				{
					int funcItemType = aBin[readIndex++];
					int funcSubType = (aBin[readIndex]<<8)+aBin[readIndex+1];
					readIndex += 2;
					int optionLength = aBin[readIndex++];
					string[] optionData = new string[optionLength];
					for(int j=0;j<optionLength;j++)
					{
						int optType = (aBin[readIndex]<<8)+aBin[readIndex+1];
						readIndex += 2;
						int optData = (aBin[readIndex]<<8)+aBin[readIndex+1];
						readIndex += 2;
						
						// 0xffff marks an option stored as a literal UTF-8 string with its own
						// two-byte length; any other value is a code that GetStringSave turns back
						// into the option string.
						if(optData == 0xffff)
						{
							int strLen = (aBin[readIndex]<<8)+aBin[readIndex+1];
							readIndex += 2;
							
							tempData = new byte[strLen];
							Array.Copy(aBin,readIndex,tempData,0,strLen);
							optionData[j] = enc.GetString(tempData);
							readIndex += strLen;
						}
						else
						{
							optionData[j] = EnemyFuncOption.GetStringSave((EnemyFuncOptionTypeEnum)optType,optData);
						}
					}
					EnemyFuncItem addItem = EnemyFuncItem.CreateFuncItem((EnemyFuncItemTypeEnum)funcItemType,funcSubType,optionData);
					addItem.ConvertSubTypeFromSave();
					// Inserting at Count-1 keeps the Proc item last, so loaded steps keep their
					// saved order ahead of it.
					item.Insert(item.Count-1,addItem);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Writes the layout ConvertFunc reads: a 0 header byte, the Name tag with a length-prefixed
	/// UTF-8 name, then the Item tag, the step count and each step.
	/// </summary>
	public List<byte> ConvertBinary()
	{
		List<byte> bin = new List<byte>();
		System.Text.Encoding enc = System.Text.Encoding.UTF8;
		bin.Add((byte)0);
		bin.Add((byte)SaveIdEnum.Name);
		
		byte[] byteName = enc.GetBytes(name);
		bin.Add((byte)(byteName.Length>>8));
		bin.Add((byte)(byteName.Length&0xff));
		for(int i=0;i<byteName.Length;i++)
		{
			bin.Add(byteName[i]);
		}
		
		bin.Add((byte)SaveIdEnum.Item);
		
		// The count leaves out the Base and Proc items; 5 items give 3, written as 0x00 0x03.
		bin.Add((byte)((item.Count-2)>>8));
		bin.Add((byte)((item.Count-2)&0xff));
		for(int i=1;i<item.Count-1;i++)
		{
			bin.Add((byte)item[i].type);
			ushort shortData = item[i].GetSubTypeSave();
			bin.Add((byte)(shortData>>8));
			bin.Add((byte)(shortData&0xff));
			// A step with no option array is written with an option count of 0 and nothing after
			// it.
			if(item[i].optionData == null)
			{
				bin.Add(0);
			}
			else
			{
				bin.Add((byte)item[i].optionData.Length);
				EnemyFuncOptionTypeEnum[] optionType = item[i].GetOptionType();
				if(optionType!=null)if(item[i].optionData.Length == optionType.Length)
				{
					for(int j=0;j<optionType.Length;j++)
					{
						bin.Add((byte)((int)optionType[j]>>8));
						bin.Add((byte)((int)optionType[j]&0xff));
						// A result of 0xffff means the value goes out as text, so its UTF-8 bytes
						// follow with a length prefix, matching the branch in ConvertFunc.
						shortData = EnemyFuncOption.GetOptTypeSave(optionType[j],item[i].optionData[j]);
						bin.Add((byte)(shortData>>8));
						bin.Add((byte)(shortData&0xff));
						if(shortData == 0xffff)
						{
							byte[] optByte = enc.GetBytes(item[i].optionData[j]);
							bin.Add((byte)(optByte.Length>>8));
							bin.Add((byte)(optByte.Length&0xff));
							for(int k=0;k<optByte.Length;k++)
							{
								bin.Add(optByte[k]);
							}
						}
					}
				}
			}
		}
		
		return bin;
	}
	/// <summary>
	/// Output is "function &lt;luaName&gt;()", one line per inner step from GetLua, then "end";
	/// with only Base and Proc the body is empty.
	/// </summary>
	public string GenerateLua(EnemyData aEnemy)
	{
		string luaStr = "function "+this.luaName+"()\n";
		for(int i=1;i<item.Count-1;i++)
		{
			luaStr +=item[i].GetLua(aEnemy)+"\n";
		}
		luaStr +="end\n";

		return luaStr;
	}
	/// <summary>
	/// Delegates to the manager, which asks its shared EnemyFuncOption for the entries.
	/// </summary>
	public List<string> GetOptionList(EnemyFuncOptionTypeEnum aType)
	{
		return manager.SetOptionList(aType);
	}
	public bool IsItemMax()
	{
		return this.item.Count >= MAX_FUNCITEM;
	}
}
