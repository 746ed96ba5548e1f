/*
 * Loads a recorded data file into header strings, timing fields and per-item lists of display
 * text, parsed numbers, y positions, graph points and running min/max strings. The constructor
 * XORs every byte of the input with a repeating 64-byte key into a sibling copy named with a "_tx"
 * suffix, then parses only that copy. The format comes from a five-byte marker or, failing that,
 * from the file extension. GSR files are handed to GSRReader, and the three G2R variants are
 * parsed inline through the header, the item descriptors, a footer and the per-frame records. A
 * failed length check goes through RejectFile, which marks the file Unsupported and empties the
 * item list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;

namespace fenmevik.Common {
    /// <summary>
    /// After construction each item in listItem holds one entry per frame in each data list, so all
    /// those lists can be indexed by frame number.
    /// </summary>
    class GFile {
        /// <summary>
        /// G2RV2 and G2RV3 are set from the marker bytes, GSR and G2RV1 from the extension, and
        /// Unsupported is the value left behind on any rejection.
        /// </summary>
        public enum MARKER { Unsupported, GSR, G2RV1, G2RV2, G2RV3 }
        public String path;
        public FileInfo fileInfo;
        public MARKER marker;
        public List<String> listHeader1;
        public List<G2RItem> listItem;
        /// <summary>
        /// Derived from listItem, so it is only meaningful once the descriptors have been parsed;
        /// GSRReader relies on it matching the number of items it has just added.
        /// </summary>
        public int countItem {
            get {
                return listItem.Count;
            }
        }
        public int countFrame;
        public int indexTrigger;
        /// <summary>
        /// Byte length of the frame-data region; countData divides it by the record size of the
        /// format (22 for V2/V3, 65 for V1, 34 for GSR).
        /// </summary>
        public long lengthData;
        public long countData;
        public long sizeFile;
        /// <summary>
        /// The three strings render hours, minutes and seconds plus a frame offset relative to the
        /// trigger.
        /// </summary>
        public string strStartTime;
        public string strLastTime;
        public string strTriggerTime;
        /// <summary>
        /// Seconds since midnight computed as h*3600 + m*60 + s; bytes 1, 2, 3 give 3723.
        /// </summary>
        public int nStartTime;
        public int nLastTime;
        public int nTriggerTime;

        /// <summary>
        /// Horizontal spacing per frame: frame i gets X = i * 5, so frame 10 lands at 50.
        /// </summary>
        public int m_nXlevel = 5;
         /// <summary>
         /// Set to 0 on every parse path, which makes m_TrigFramePt come out as 0 as well.
         /// </summary>
         public int m_RightLintPt;
         public int m_TrigFramePt;
         /// <summary>
         /// Filled only for GSR files, from the first 40 bytes (20 UTF-16 characters) of the
         /// extended header.
         /// </summary>
         public string strGSRExtraHeader = "";

         /// <summary>
         /// Base position for string offsets in V2/V3 files; any offset read from the item table or
         /// a frame record is added to it before seeking.
         /// </summary>
         public int dwStringtablePt;
         
         /// <summary>
         /// All loading happens here; callers must check marker afterwards, because a rejected file
         /// leaves it Unsupported with an empty listItem rather than throwing.
         /// </summary>
         public GFile(String path) {
            // Indexed cyclically by ESI during the XOR pass.
            byte[] tai_Key = new byte[64]; // 64-byte XOR file key (placeholder)

                byte ESI = 0;
                FileStream fs;
                FileInfo info;

                FileStream save;           //복호화된 값을 디스크에 옮길 때 사용할 디스크 파일 스트림
                FileInfo savef;

                Int64 p;
                long index1 = 0;
                byte xor_data; //복호화된 데이터 1바이트가 저장된다.

                fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                info = new FileInfo(path);

                // FileMode.Create overwrites any copy left from an earlier load of the same path.
                save = new FileStream(path+"_tx", FileMode.Create, FileAccess.Write, FileShare.Write);
                savef = new FileInfo(path+"_tx");
                p = fs.Length; //복호화할 총 바이트

                // Byte n of the input is XORed with key[n % 64]; for example byte 130 uses key[2],
                // because ESI wraps from 63 back to 0.
                while (index1 < p)
                {
                    xor_data = (byte)(fs.ReadByte() ^ tai_Key[ESI]);
                    save.WriteByte(xor_data);
                    ESI = (byte)((ESI + 1) % 64);
                    index1++;
                }

                // Both streams are closed before the copy is reopened, so every written byte is on
                // disk when the parsing stream reads it.
                save.Close();
                fs.Close();


                // All later reads use the decoded copy; the finally block at the end disposes this
                // stream and deletes the copy, early returns included.
                fs = new FileStream(path + "_tx", FileMode.Open, FileAccess.Read, FileShare.Read);
                try {
                info = new FileInfo(path + "_tx");
                this.path = path;
                this.fileInfo = info;

                // Created before any early return, so listItem and listHeader1 are never null
                // after construction.
                this.listHeader1 = new List<string>(6);
                this.listItem = new List<G2RItem>();

                // G2R layout: an optional 5-byte marker, a 4-byte length and header1 bytes, then a
                // 4-byte length and header2 bytes.
                int sizeMarker = 5;
                int sizeHeaderLength = 4;
                int sizeItemCountData = 4;
                byte[] buffer = new byte[sizeMarker];
                fs.Read(buffer, 0, sizeMarker);
                byte[] strMaker1 = new byte[] { (byte)'G', (byte)'2', (byte)'R', (byte)'V', (byte)'2' };
                byte[] strMaker2 = new byte[] { (byte)'G', (byte)'2', (byte)'R', (byte)'V', (byte)'3' };
                bool match1 = true;
                bool match2 = true;
                // Each flag stays true only if all five bytes match its signature exactly.
                for (int i = 0; i < sizeMarker; i++) {
                    if (buffer[i] != strMaker1[i]) {
                        match1 = false;
                        break;
                    }
                }
                for (int i = 0; i < sizeMarker; i++) {
                    if (buffer[i] != strMaker2[i]) {
                        match2 = false;
                        break;
                    }
                }

                // On a marker match the stream is left just past the marker, which is where the
                // first length field starts.
                if (match1 || match2) {                    
                    if (match1) {
                        this.marker = MARKER.G2RV2;
                    }
                    if (match2) {
                        this.marker = MARKER.G2RV3;
                    }                                                          
                } else {
                    // String.Equals is ordinal here, so an extension that differs only in letter
                    // case falls through to Unsupported.
                    if (Path.GetExtension(path).Equals(".GSR")) {
                        this.marker = MARKER.GSR;
                    } else if (Path.GetExtension(path).Equals(".G2R")) {
                        this.marker = MARKER.G2RV1;
                        // A G2R file without a marker must also begin with the byte 'Z', or it is
                        // rejected.
                        if (buffer[0] != 'Z') {
                            this.marker = MARKER.Unsupported;
                            fs.Dispose();
                            File.Delete(path + "_tx");
                            return;
                        }
                    } else {
                        this.marker = MARKER.Unsupported;
                        fs.Dispose();
                        File.Delete(path + "_tx");
                        return;
                    }
                    // Files without a marker are rewound, because their first length field sits at
                    // offset 0.
                    fs.Seek(0, SeekOrigin.Begin);
                }
                
                // this.sizeFile keeps the full length of the copy, while the local sizeFile drops
                // the marker for V2/V3 so that sizeFile + 1 equals the position four bytes before
                // the end.
                long sizeOriginalFile = fs.Length; 
                long sizeFile = sizeOriginalFile;
                this.sizeFile = sizeFile;
                if (this.marker == MARKER.G2RV2 || this.marker == MARKER.G2RV3) {
                    sizeFile -= sizeMarker;
                } else if (this.marker == MARKER.G2RV1) {
                } else if (this.marker == MARKER.GSR) {
                    // GSRReader seeks to absolute positions itself; the copy is disposed and
                    // deleted here, and the finally block repeats this harmlessly.
                    GSRReader(fs);
                    fs.Dispose();
                    File.Delete(path + "_tx");
                    return;
                } else {
                    return;
                }
                byte[] intBuffer = new byte[4];
                byte[] intBuffer2 = new byte[4];


                // The declared header lengths are checked against the bytes left in the stream,
                // which rejects negative or oversized values before any buffer is allocated.
                fs.Read(intBuffer, 0, sizeHeaderLength);
                int lengthHeader1 = BitConverter.ToInt32(intBuffer, 0);
                if (lengthHeader1 < 0 || lengthHeader1 > fs.Length - fs.Position) {
                    RejectFile(fs, path);
                    return;
                }
                byte[] bufferHeader1 = new byte[lengthHeader1];
                fs.Read(bufferHeader1, 0, lengthHeader1);

                fs.Read(intBuffer2, 0, sizeItemCountData);
                int lengthHeader2 = BitConverter.ToInt32(intBuffer2, 0);
                if (lengthHeader2 < 0 || lengthHeader2 > fs.Length - fs.Position) {
                    RejectFile(fs, path);
                    return;
                }
                byte[] bufferHeader2 = new byte[lengthHeader2];
                fs.Read(bufferHeader2, 0, lengthHeader2);

                // Counts both header blocks and their two 4-byte length fields but not the marker:
                // lengths 200 and 1000 give 1208.
                int sizeHeaderTotal = lengthHeader1 + lengthHeader2 + 8;
                int sizeHeaderLength1 = 2;
                int r = 0;
                byte[] shortBuffer = new byte[sizeHeaderLength1];
                // Header1 holds exactly six strings, each a 2-byte little-endian byte length
                // followed by UTF-16LE text, and r skips length + 2 each time. Lengths 10 and 6
                // put the second prefix at 12 and the third at 20.
                for (int i = 0; i < 6; i++) {
                    shortBuffer[0] = bufferHeader1[r];
                    shortBuffer[1] = bufferHeader1[r + 1];

                    int length = BitConverter.ToUInt16(shortBuffer, 0);
                    byte[] bytestr = new byte[length];
                    int off = r + 2;
                    for (int j = 0; j < length; j++) {
                        bytestr[j] = bufferHeader1[off + j];
                    }
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    string encStr = unicode.GetString(bytestr);
                    string str = (string)encStr.ToString();
                    listHeader1.Add(str);
                    r += length + sizeHeaderLength1;
                }
                // The first four bytes of header2 are the item count used by the V2/V3 table and
                // frame loops; listItem itself is filled by walking descriptor blocks until
                // header2 ends.
                uint itemCount = BitConverter.ToUInt32(bufferHeader2, 0);
                int off2 = 4;
                int sizeblocklength = 2;
                int sizehyper = 2;
                int sizeleb = 2;
                int sized1 = 70;
                int idx = off2;
                // Each block is a 2-byte block length followed by the block body, and idx advances
                // by lenBlock + 2 to reach the next one.
                while (idx < lengthHeader2) {
                    G2RItem item = new G2RItem();
                    // The lists are created here because the frame and min/max loops below only
                    // append to them.
                    item.gstrData = new List<string>();
                    item.m_GraphData = new List<Point>();
                    item.gdouData = new List<double>();
                    item.gnyPotion = new List<int>();
                    item.ListViewSt = new List<ListViewStruct>();
                    item.ppDisplayListSt = new List<ListViewStruct>();
                    item.listIndex = new List<int>();
                    item.gnTableUnCheck = new List<int>();
                    item.listStrMin = new List<string>();
                    item.listStrMax = new List<string>();

                    item.gstrGraphMinValue = new List<int>();
                    item.gstrGraphMaxValue = new List<int>();
                    item.gstrGraphMinString = new List<string>();
                    item.gstrGraphMaxString = new List<string>();
                    item.gnTypeValueV2 = new List<int>();
                    item.gdwGraphType = new List<UInt16>();
                    int lenBlock = BitConverter.ToInt16(bufferHeader2, idx);
                    byte[] block = new byte[lenBlock];
                    for (int k = 0; k < lenBlock; k++) {
                        block[k] = bufferHeader2[idx + sizehyper + k];
                    }
                    // Inside a block the layout is a 2-byte description length, the description, a
                    // 2-byte unit length, then the unit, so the unit length sits at 2 + lenDesc.
                    int lenDesc = BitConverter.ToInt16(block, 0);
                    int lenUnit = BitConverter.ToInt16(block, sizehyper + lenDesc);

                    byte[] strDesc = new byte[lenDesc];
                    for (int k = 0; k < lenDesc; k++) {
                        // bufferHeader2[idx + 4 + k] is the same byte as block[2 + k], which is
                        // the first byte after the description length.
                        strDesc[k] = bufferHeader2[idx + sizehyper + sizeleb + k];
                    }

                    item.strDesc = Encoding.Unicode.GetString(strDesc);
                   
                    if (lenUnit != 0) {
                        byte[] strUnit = new byte[lenUnit];
                        for (int k = 0; k < lenUnit; k++) {
                            strUnit[k] = bufferHeader2[idx + sizehyper + sizeleb + lenDesc + sizeblocklength + k];
                        }
                        item.strUnit = Encoding.Unicode.GetString(strUnit);
                    
                    } else {
                        item.strUnit = "";
                    }
                    // Only V1 reaches this branch, since GSR has already returned. With lenDesc 8
                    // and lenUnit 4, min spans block bytes 16–85, max 86–155 and the type 156–159;
                    // V2/V3 leave these three fields unset here.
                    if (this.marker != MARKER.G2RV2 && this.marker != MARKER.G2RV3) {
                        byte[] minVal = new byte[sized1];
                        byte[] maxVal = new byte[sized1];
                        byte[] typeVal = new byte[4];
                        for (int k = 0; k < sized1; k++) {
                            minVal[k] = block[4 + lenDesc + lenUnit + k];
                        }
                        for (int k = 0; k < sized1; k++) {
                            maxVal[k] = block[74 + lenDesc + lenUnit + k];
                        }
                        for (int k = 0; k < 4; k++) {
                            typeVal[k] = block[144 + lenDesc + lenUnit + k];
                        }
                        item.strMinValue = Encoding.Unicode.GetString(minVal);                        
                        item.strMaxValue = Encoding.Unicode.GetString(maxVal);
                        item.gnTypeValue = BitConverter.ToInt32(typeVal, 0);                                                
                    }

                    idx += lenBlock + sizehyper;
                    this.listItem.Add(item);
                }
                // For V2/V3 this is read from the last four bytes of the file and gives the length
                // of the frame-record region just before them.
                int L_Graph_ValSt = 0;

                // V2/V3 end-of-file layout: the 22-byte item table, a 29-byte footer,
                // L_Graph_ValSt bytes of frame records, then the 4-byte length.
                if (this.marker == MARKER.G2RV2 || this.marker == MARKER.G2RV3) {
                    int lengthFooter1 = 29;
                    int countFramePos = 21;
                    int indexTriggerPos = 25;
                    int sizeTriggerLength = 4;
                    byte[] trigLength = new byte[sizeTriggerLength];
                    byte[] buffer2 = new byte[lengthFooter1];
                    fs.Seek(-1 * sizeTriggerLength, SeekOrigin.End);
                    fs.Read(trigLength, 0, sizeTriggerLength);
                    L_Graph_ValSt = BitConverter.ToInt32(trigLength, 0);
                    // The bound keeps the footer seek from going before the header area or past
                    // the start of the file.
                    if (L_Graph_ValSt < 0 || (long)L_Graph_ValSt > sizeFile - sizeHeaderTotal - lengthFooter1) {
                        RejectFile(fs, path);
                        return;
                    }

                    fs.Seek(-1 * sizeTriggerLength - L_Graph_ValSt - lengthFooter1, SeekOrigin.End);
                    fs.Read(buffer2, 0, lengthFooter1);

                    // Footer fields: frame count at 21, trigger index at 25, and hour, minute,
                    // second bytes at 4–6 (start), 11–13 (trigger) and 18–20 (last).
                    this.countFrame = BitConverter.ToInt32(buffer2, countFramePos);
                    this.indexTrigger = BitConverter.ToInt32(buffer2, indexTriggerPos);
                    // Rejects when there are no frames, when itemCount exceeds the parsed
                    // descriptors (listItem[k] would go out of range), or when the records cannot
                    // fit: 100 frames × 8 items × 12 bytes needs 9600 bytes.
                    if (this.countFrame <= 0 || itemCount > (uint)countItem || (long)this.countFrame * itemCount * 12 > L_Graph_ValSt) {
                        RejectFile(fs, path);
                        return;
                    }

                    this.lengthData = sizeFile - sizeHeaderTotal - lengthFooter1;
                    this.countData = this.lengthData / 22;
                   
                    this.m_RightLintPt = 0;
                    this.m_TrigFramePt = m_RightLintPt * this.indexTrigger / this.countFrame;
                    // With countFrame 100 and indexTrigger 30, the start label shows -30 and the
                    // last label shows 70.
                    this.strStartTime = String.Format(" {0}H{1}M{2}S\n {3}", buffer2[4], buffer2[5], buffer2[6], this.indexTrigger * -1);
                    this.strLastTime = String.Format("{0}H{1}M{2}S \n{3} ", buffer2[18], buffer2[19], buffer2[20], this.countFrame - this.indexTrigger);
                    this.strTriggerTime = String.Format(" {0}H{1}M{2}S\n 0", buffer2[11], buffer2[12], buffer2[13]);
                    this.nStartTime = buffer2[4] * 60 * 60 + buffer2[5] * 60 + buffer2[6];
                    this.nLastTime = buffer2[18] * 60 * 60 + buffer2[19] * 60 + buffer2[20];
                    this.nTriggerTime = buffer2[11] * 60 * 60 + buffer2[12] * 60 + buffer2[13];


                    // sizeHeaderTotal plus 5 is the first byte after the marker and both header
                    // blocks, where string offsets are counted from.
                    this.dwStringtablePt = sizeHeaderTotal + sizeTriggerLength + 1;

                    int sizeItem = 22;
                    byte[] BuffStrTable = new byte[sizeItem * itemCount];
                    // sizeFile + 1 is the position of the trailing length field, so this seek
                    // lands itemCount × 22 bytes before the footer, where the item table ends.
                    fs.Seek(sizeFile + 1 - L_Graph_ValSt - lengthFooter1 - (sizeItem * itemCount), SeekOrigin.Begin);
                    fs.Read(BuffStrTable, 0, (int)( (long)sizeItem * itemCount));


                    
                    
                    // Each 22-byte entry holds an int min at 0, an int max at 4, min-string offset
                    // and byte length at 8 and 12, max-string offset and byte length at 14 and 18,
                    // and a 16-bit type at 20.
                    for (int s = 0; s < itemCount; s++) {
                       
                        byte[] fB;
                        int o1 = 0, o2 = 0;
                        uint o1n = 0, o2n = 0, o3n = 0;
                        ushort o1s = 0, o2s = 0, o3s = 0;
                        int pos1 = 0, pos2 = 4, pos3 = 8, pos4 = 12, pos5 = 14, pos6 = 18;
                        string strBuff, strBuff2,strbuff3;
                        strBuff = "";
                        strBuff2 = "";
                        strbuff3 = "";
                        ushort o4n;
                        fB = new byte[sizeItem];
                        for (int f = 0; f < sizeItem; f++) {
                            fB[f] = BuffStrTable[s * sizeItem + f];
                        }
                        o1 = BitConverter.ToInt32(fB, pos1);
                        o2 = BitConverter.ToInt32(fB, pos2);
                        
                        o1n = BitConverter.ToUInt32(fB, pos3);
                        o1s = BitConverter.ToUInt16(fB, pos4);
                        
                        o2n = BitConverter.ToUInt32(fB, pos5);
                        o2s = BitConverter.ToUInt16(fB, pos6);

                        byte[] buffMaxMin, buffMaxMin2;
                        buffMaxMin = new byte[o1s * 2];
                        buffMaxMin2 = new byte[o2s * 2];
                        

                        fs.Seek(dwStringtablePt + o1n, SeekOrigin.Begin);
                        fs.Read(buffMaxMin, 0, o1s);
                        fs.Seek(dwStringtablePt + o2n, SeekOrigin.Begin);
                        fs.Read(buffMaxMin2, 0, o2s);
                        strBuff = Encoding.Unicode.GetString(buffMaxMin);
                        strBuff2 = Encoding.Unicode.GetString(buffMaxMin2);
                        

                        // The type keeps all 16 bits in gdwGraphType, and its high byte goes to
                        // gnTypeValueV2; 0x0203 gives 0x0203 and 2.
                        o3n = BitConverter.ToUInt16(fB, 20);
                        o4n = (ushort)(o3n >> 8);


                        // Table values are repeated once per frame so these lists line up with
                        // frame indexes; the frame loop below reads gdwGraphType[i] for every
                        // frame.
                        for (int i = 0; i < countFrame; i++) {
                              listItem[s].gstrGraphMinValue.Add(o1);
                              listItem[s].gstrGraphMaxValue.Add(o2);
                              listItem[s].gstrGraphMinString.Add(strBuff);
                              listItem[s].gstrGraphMaxString.Add(strBuff2);
                              listItem[s].gnTypeValueV2.Add(o4n);
                              listItem[s].gdwGraphType.Add((ushort)o3n);
                           }
                    }

                   
                   
                } else {
                    // The V1 footer is the last 29 bytes of the file and uses the same field
                    // positions as the V2/V3 footer.
                    byte[] buffer3 = new byte[29];
                    fs.Seek(sizeOriginalFile - 29, SeekOrigin.Begin);
                    fs.Read(buffer3, 0, 29);
                    this.countFrame = BitConverter.ToInt32(buffer3, 21);
                    this.indexTrigger = BitConverter.ToInt32(buffer3, 25);
                    this.lengthData = sizeOriginalFile - sizeHeaderTotal - 29;
                    this.countData = this.lengthData / 65;
                    // Rejects when there are no frames or when frames × items exceeds the 65-byte
                    // records available: 6500 bytes give 100 records, so 20 frames of 6 items
                    // (120) is rejected.
                    if (this.countFrame <= 0 || (long)this.countFrame * countItem > this.countData) {
                        RejectFile(fs, path);
                        return;
                    }

                    this.m_RightLintPt = 0;
                    this.m_TrigFramePt = m_RightLintPt * this.indexTrigger / this.countFrame;
                    this.strStartTime = String.Format(" {0}H{1}M{2}S\n {3}", buffer3[4], buffer3[5], buffer3[6], this.indexTrigger * -1);
                    this.strLastTime = String.Format("{0}H{1}M{2}S \n{3} ", buffer3[18], buffer3[19], buffer3[20], this.countFrame - this.indexTrigger);
                    this.strTriggerTime = String.Format(" {0}H{1}M{2}S\n 0", buffer3[11], buffer3[12], buffer3[13]);
                    this.nStartTime = buffer3[4] * 60 * 60 + buffer3[5] * 60 + buffer3[6];
                    this.nLastTime = buffer3[18] * 60 * 60 + buffer3[19] * 60 + buffer3[20];
                    this.nTriggerTime = buffer3[11] * 60 * 60 + buffer3[12] * 60 + buffer3[13];
                }


                if (this.marker == MARKER.G2RV2 || this.marker == MARKER.G2RV3) { 

                    // Records are grouped by frame: frame i, item k sits 12 × (k + itemCount × i)
                    // bytes into the region, so with 3 items, frame 2, item 1 is at byte 84.
                    for (int i = 0; i < countFrame; i++) {
                        for (int k = 0; k < itemCount; k++) {
                            G2RItem datalist = this.listItem[k];
                            UInt32 offset = 0;
                            UInt32 offset2 = 0;
                            UInt16 disp_size = 0;
                            string dispString="";
                            short txtOrGpPot = 0;
                            Point pt = new Point(0, 0);

                            byte[] buffer4 = new byte[12];//block 
                            fs.Seek(sizeFile + 1 - L_Graph_ValSt + (k * 12) + itemCount * 12 * i, SeekOrigin.Begin);
                            fs.Read(buffer4, 0, 12);

                            UInt16 str_type = this.listItem[k].gdwGraphType[i];

                            // Record fields: a 32-bit value at 2, a string offset at 6 and a
                            // string byte length at 10; bytes 0–1 are not read.
                            offset = BitConverter.ToUInt32(buffer4, 2);
                            offset2 = BitConverter.ToUInt32(buffer4, 6);
                            disp_size = BitConverter.ToUInt16(buffer4, 10);
                            dispString = "";
                            txtOrGpPot = 0;
                            pt = new Point(0, 0);

                            // A record with zero string offset and zero length repeats the
                            // previous frame's text, potion and Y (empty and zero on frame 0), so
                            // frames must be processed in ascending order.
                            if (offset2 == 0 && disp_size == 0) {
                                if (i == 0) {
                                    dispString = "";
                                    txtOrGpPot = 0;
                                    pt.X = i * m_nXlevel;
                                    pt.Y = 0;
                                } else {
                                    dispString = datalist.gstrData[i - 1];
                                    txtOrGpPot = (short)datalist.gnyPotion[i - 1];
                                    pt.X = i * m_nXlevel;
                                    pt.Y = datalist.m_GraphData[i - 1].Y;
                                }
                            } else if ((str_type & 0xFF00) == 0x100 || (str_type & 0xFF00) == 0x200) {

                                    byte[] buffer5 = new byte[disp_size];
                                    fs.Seek((dwStringtablePt + offset2), SeekOrigin.Begin);
                                    fs.Read(buffer5, 0, disp_size);

                                    dispString = Encoding.Unicode.GetString(buffer5, 0, disp_size);

                                    pt.X = i * m_nXlevel;
                                    txtOrGpPot = (short)LUT_Compute_y(((int)offset), k, 1000); //graph_data_height 박스 높이



                            } else {

                                byte[] buffer5 = new byte[disp_size];
                                fs.Seek((dwStringtablePt + offset2), SeekOrigin.Begin);
                                fs.Read(buffer5, 0, disp_size);

                                dispString = Encoding.Unicode.GetString(buffer5, 0, disp_size);

                                // The 32-bit value is cast to short, so only its low 16 bits
                                // become the potion.
                                txtOrGpPot = (short)offset;
                                pt.X = i * m_nXlevel;

                            }
                            datalist.gstrData.Add(dispString);
                            datalist.gnyPotion.Add(txtOrGpPot);
                            datalist.m_GraphData.Add(pt);

                            // A number is stored only when the trimmed unit is empty or the type
                            // is 1 or 2, and the type is not 58. Otherwise NaN is stored, so
                            // gdouData gets exactly one entry per frame, aligned with gstrData.
                            string unit = listItem[k].strUnit.Trim(new char[] { '\x20', '\x0' });

                            if (unit.Equals("") || listItem[k].gnTypeValue == 1 || listItem[k].gnTypeValue == 2) {
                                if (listItem[k].gnTypeValue != 58) {//unit이 공백이거나 스트링형이 아닐경우

                                    double d;
                                    // TryParse uses the current culture, so the decimal separator
                                    // it accepts depends on the machine.
                                    if (double.TryParse(dispString, out d))
                                    {
                                        datalist.gdouData.Add(d);
                                    } else
                                    {
                                        datalist.gdouData.Add(double.NaN);
                                    }
                                    continue;
                                }
                            }
                            datalist.gdouData.Add(double.NaN);


                        }
                    }
                } else{
                    // V1 records start right after the headers and are read sequentially, frame by
                    // frame, with one 65-byte record per item.
                    fs.Seek((long)sizeHeaderTotal, SeekOrigin.Begin);
                    for (int i = 0; i < countFrame; i++) {
                        for (int k = 0; k < countItem; k++) {	
                            byte[] buffer3 = new byte[65];
                            fs.Read(buffer3, 0, 65);

        
                            // Bytes 2–3 hold the potion, and bytes 4–63 hold 30 UTF-16 characters
                            // trimmed of NULs and spaces; point Y stays 0.
                            short potion = BitConverter.ToInt16(buffer3, 2);

                            Point pt = new Point(i * m_nXlevel, 0);
                            string dispString = Encoding.Unicode.GetString(buffer3, 4, 60);
                            dispString = dispString.Trim(new char[] { '\0', '\x20' });
                            this.listItem[k].gnyPotion.Add(potion);
                            this.listItem[k].m_GraphData.Add(pt);

                            this.listItem[k].gstrData.Add(dispString);

                            string unit = listItem[k].strUnit.Trim(new char[]{'\x20','\x0'});
                            if (unit.Equals("")||listItem[k].gnTypeValue == 1 || listItem[k].gnTypeValue == 2) {
                                if (listItem[k].gnTypeValue != 58) {//unit이 공백이거나 스트링형이 아닐경우


                                    double d;
                                    if (double.TryParse(dispString, out d)) {
                                        listItem[k].gdouData.Add(d);
                                    } else {
                                        listItem[k].gdouData.Add(double.NaN);
                                    }
                                    continue;
                                }
                            }
                            listItem[k].gdouData.Add(double.NaN);
                        }
                    }
                }

                if (this.marker == MARKER.G2RV2 || this.marker == MARKER.G2RV3) {

                    // Builds running min and max strings per frame. NaN comparisons are false, so
                    // NaN never becomes a bound, and a NaN frame shows "-". Values 5, NaN, 3 give
                    // min "5", "-", "3" and max "5", "-", "5".
                    for (int j = 0; j < countItem; j++) {//gdouData의 min,max값을 txt에 출력한다.
                        double dMin=double.MaxValue;
                        double dMax=double.MinValue;
                        for (int i = 0; i < countFrame; i++) {
                            string stmin="-";
                            string stmax = "-";
                            string unit = listItem[j].strUnit.Trim(new char[] { '\x20', '\x0' });
                            if (unit.Equals("") || listItem[j].gnTypeValue == 1 || listItem[j].gnTypeValue == 2) {
                                if (listItem[j].gnTypeValue != 58) {//unit이 공백이거나 스트링형이 아닐경우
                                    double s = listItem[j].gdouData[i];
                                    if(dMin>s){
                                        dMin=s;
                                    }
                                    if(dMax<s){
                                        dMax=s;
                                    }
                                    if(s.Equals(double.NaN)){
                                        stmin="-";
                                        stmax="-";
                                    }else{
                                        stmin=dMin.ToString();
                                        stmax=dMax.ToString();
                                    }
                                }
                            }
                            listItem[j].listStrMin.Add(stmin);
                            listItem[j].listStrMax.Add(stmax);
                        }
                    }

                } else {
                    // Same running min/max computation as the V2/V3 branch, applied to the V1
                    // data.
                    for (int j = 0; j < countItem; j++) {//gdouData의 min,max값을 txt에 출력한다.
                        
                        double dMin=double.MaxValue;
                        double dMax=double.MinValue;
                        for (int i = 0; i < countFrame; i++) {
                            string stmin="-";
                            string stmax = "-";
                            string unit = listItem[j].strUnit.Trim(new char[] { '\x20', '\x0' });
                            if (unit.Equals("") || listItem[j].gnTypeValue == 1 || listItem[j].gnTypeValue == 2) {
                                if (listItem[j].gnTypeValue != 58) {//unit이 공백이거나 스트링형이 아닐경우
                                    double s = listItem[j].gdouData[i];
                                    if(dMin>s){
                                        dMin=s;
                                    }
                                    if(dMax<s){
                                        dMax=s;
                                    }
                                    if(s.Equals(double.NaN)){
                                        stmin="-";
                                        stmax="-";
                                    }else{
                                        stmin=dMin.ToString();
                                        stmax=dMax.ToString();
                                    }
                                }
                            }
                            listItem[j].listStrMin.Add(stmin);
                            listItem[j].listStrMax.Add(stmax);
                        }
                    }
                }
                // Sets the text and graph bound fields and their indexes to fixed starting values
                // for every item, including items of a file that was rejected.
                foreach (G2RItem gi in listItem) {
                    gi.gdouTextMinValue = 1000000000;
                    gi.gdouTextMaxValue = -1000000000;
                    gi.gdouGraphMaxValue = 1000000000;
                    gi.gdouGraphMinValue = -1000000000;
                    gi.gdouTextMinIndex = 0;
                    gi.gdouTextMaxIndex = 0;
                    gi.gdouGraphMinIndex = 0;
                    gi.gdouGraphMaxIndex = 0;
                }
                } finally {
                fs.Dispose();
                File.Delete(path + "_tx");
                }
        }

        /// <summary>
        /// Callers return right after this, because the stream is disposed. Disposing again and
        /// deleting the already-removed copy in the finally block cause no error.
        /// </summary>
        private void RejectFile(FileStream fs, String path) {
            this.marker = MARKER.Unsupported;
            this.listItem.Clear();
            fs.Dispose();
            File.Delete(path + "_tx");
        }

        /// <summary>
        /// Called for V2/V3 records whose type high byte is 1 or 2, with the record value, the item
        /// index and a height of 1000; the result becomes that frame's potion.
        /// </summary>
        protected int LUT_Compute_y(int data, int pos, int Data_height) {
           
            return 0;
        }
        /// <summary>
        /// GSR layout: a 15669-byte first header, a 76-byte second header, and an item area of 200
        /// × 608 = 121600 bytes.
        /// </summary>
        private static int SIZE_LENGTH_GSR_HEADER1 = 15669;
        private static int SIZE_LENGTH_GSR_HEADER2 = 76;
        private static int LENGTH_GSR_ITEM_TOTAL = 121600;
         private int SIZE_LENGTH_GSR_TAIL = 120;
         private int SIZE_LENGTH_GSR_DATABLOCK = 34;
         private int LENGTH_GSR_ITEM = 608;
         private int COUNT_GSR_ITEM = 200;

        /// <summary>
        /// Data blocks begin at 15669 + 76 + 121600 = 137345.
        /// </summary>
        private int POS_GSR_DATA_BLOCKS = SIZE_LENGTH_GSR_HEADER1 + SIZE_LENGTH_GSR_HEADER2 +
        LENGTH_GSR_ITEM_TOTAL;

        /// <summary>
        /// Runs on the rewound copy; it reads a 454-byte extended header of fixed UTF-16 fields and
        /// stores six of them in listHeader1, in an order that differs from their order in the
        /// file.
        /// </summary>
        protected void GSRReader(FileStream file) {
            byte[] extHeader = new byte[454];
            file.Read(extHeader, 0, 454);
            this.strGSRExtraHeader = Encoding.Unicode.GetString(extHeader, 0, 40);
            string title = Encoding.Unicode.GetString(extHeader, 40, 40);
            string team = Encoding.Unicode.GetString(extHeader, 80, 50);
            string matchup = Encoding.Unicode.GetString(extHeader, 120, 80);
            string court = Encoding.Unicode.GetString(extHeader, 200, 80);
            string date = Encoding.Unicode.GetString(extHeader, 280, 20);
            string comment = Encoding.Unicode.GetString(extHeader, 344, 80);
            this.listHeader1.Add(title.Trim(new char[] { '\0' }));
            this.listHeader1.Add(matchup.Trim(new char[] { '\0' }));
            this.listHeader1.Add(team.Trim(new char[] { '\0' }));
            this.listHeader1.Add(date.Trim(new char[] { '\0' }));
            this.listHeader1.Add(court.Trim(new char[] { '\0' }));
            this.listHeader1.Add(comment.Trim(new char[] { '\0' }));
            byte[] buffTrigg = new byte[1];
            byte[] buffTail = new byte[SIZE_LENGTH_GSR_TAIL];
            // The trigger index is the single byte at offset 15669, so it ranges from 0 to 255.
            file.Seek((long)15669, SeekOrigin.Begin);
            file.Read(buffTrigg, 0, 1);
            this.indexTrigger = buffTrigg[0];
            // The 120-byte tail ends one byte before the end of the file; it holds the data length
            // at 0, frame count at 5, item count at 9, and H/M/S bytes at 16, 23 and 30.
            file.Seek((long)(-1 * SIZE_LENGTH_GSR_TAIL - 1), SeekOrigin.End);
            file.Read(buffTail, 0, SIZE_LENGTH_GSR_TAIL);

            this.lengthData = (long)(UInt32)BitConverter.ToUInt32(buffTail, 0);
            this.countData = this.lengthData / SIZE_LENGTH_GSR_DATABLOCK;
            this.countFrame = (int)BitConverter.ToUInt32(buffTail, 5);
            uint countBlocks = BitConverter.ToUInt32(buffTail, 9);
            this.m_RightLintPt = 0;
            // A zero frame count is rejected before it can be used as a divisor.
            if (this.countFrame == 0) {
                RejectFile(file, this.path);
                return;
            }
            this.m_TrigFramePt = this.m_RightLintPt * this.indexTrigger / this.countFrame;
            this.strStartTime = String.Format(" {0}H{1}M{2}S\n {3}", buffTail[16], buffTail[17], buffTail[18], this.indexTrigger * -1);
            this.strLastTime = String.Format("{0}H{1}M{2}S \n{3} ", buffTail[23], buffTail[24], buffTail[25], this.countFrame - this.indexTrigger);
            this.strTriggerTime = String.Format(" {0}H{1}M{2}S\n 0", buffTail[30], buffTail[31], buffTail[32]);
            this.nStartTime = buffTail[16] * 60 * 60 + buffTail[17] * 60 + buffTail[18];
            this.nLastTime = buffTail[23] * 60 * 60 + buffTail[24] * 60 + buffTail[25];
            this.nTriggerTime = buffTail[30] * 60 * 60 + buffTail[31] * 60 + buffTail[32];

            int sizeHeaderTotal = SIZE_LENGTH_GSR_HEADER1 + SIZE_LENGTH_GSR_HEADER2;

            byte[] buffItems = new byte[LENGTH_GSR_ITEM_TOTAL];
            file.Seek((long)(SIZE_LENGTH_GSR_HEADER1 + SIZE_LENGTH_GSR_HEADER2), SeekOrigin.Begin);
            file.Read(buffItems, 0, LENGTH_GSR_ITEM_TOTAL);
            int headStartPt = 0;             
            int headPt = 4;
            int var_DescPt = 400 ;
            int varMinPt =409; 
            int varMaxPt = 439;
            int sizeMinMax = 30;
            int  varUnitPt = 472;
            int sizeUnit = 30;
            // Each 608-byte item holds a 400-byte description at 4, 30-byte min and max strings at
            // 409 and 439, and a 30-byte unit at 472. The unit is cut at its first NUL, while the
            // other strings only have NULs trimmed from their ends.
            for (int i = 0; i < countBlocks; i++) {
                uint var_Type = BitConverter.ToUInt32(buffItems, i * LENGTH_GSR_ITEM + headStartPt);
                String descStr = Encoding.Unicode.GetString(buffItems, i * LENGTH_GSR_ITEM + headPt, var_DescPt);
                String tmpMinStr = Encoding.Unicode.GetString(buffItems, i * LENGTH_GSR_ITEM + varMinPt, sizeMinMax);
                String tmpMaxStr = Encoding.Unicode.GetString(buffItems, i * LENGTH_GSR_ITEM + varMaxPt, sizeMinMax);
                String tmpUnitStr = Encoding.Unicode.GetString(buffItems, i * LENGTH_GSR_ITEM + varUnitPt, sizeUnit);

                G2RItem items = new G2RItem();
                items.gstrData = new List<string>();
                items.m_GraphData = new List<Point>();
                items.gdouData = new List<double>();
                items.gnyPotion = new List<int>();
                items.ListViewSt = new List<ListViewStruct>();
                items.ppDisplayListSt = new List<ListViewStruct>();
                items.listIndex = new List<int>();
                items.gnTableUnCheck = new List<int>();
                items.listStrMin = new List<string>();
                items.listStrMax = new List<string>();
                string[] splited = tmpUnitStr.Split(new char[] { '\0' }); 
                tmpUnitStr = splited[0];
                items.strDesc = descStr.Trim(new char[] { '\0' });
                items.strUnit = tmpUnitStr;
                items.strMinValue = tmpMinStr.Trim(new char[] { '\0' });
                items.strMaxValue = tmpMaxStr.Trim(new char[] { '\0' });
                this.listItem.Add(items);
            }

            // Uses the full file length, so the region runs from POS_GSR_DATA_BLOCKS to the start
            // of the last 120 bytes.
            long sizeItem = sizeFile - POS_GSR_DATA_BLOCKS - SIZE_LENGTH_GSR_TAIL;
            byte[] buffItm = new byte[sizeItem];
            file.Seek((long)POS_GSR_DATA_BLOCKS,SeekOrigin.Begin);
            file.Read(buffItm, 0, (int)sizeItem);

            for (int i = 0; i < countBlocks; i++){
                for (int j = 0; j < countFrame; j++) {
                    // countItem equals countBlocks here because exactly that many items were just
                    // added. With 4 items, frame 2, item 1 starts at 2 × 136 + 34 = 306; bytes 2–3
                    // are the potion and bytes 4–33 are up to 15 characters of text.
                    string txt = Encoding.Unicode.GetString(buffItm, j * 34 * (int)countItem + i * 34 + 4, 30);
                    
                    double video_data = Double.NaN;
                    Point pt = new Point(m_nXlevel * j, 0);
                    Int16 potionx = BitConverter.ToInt16(buffItm, j * 34 * (int)countItem + i * 34 + 2);
                    pt.Y = (int)potionx;
                    int tmpTypeValue = 1;
                    string[] splited = txt.Split(new char[] { '\0' });
                    txt = splited[0];
                    // Text that does not parse becomes NaN in gdouData, while the raw text is
                    // still kept in gstrData.
                    if (Double.TryParse(txt, out video_data))
                    {
                        tmpTypeValue = 1;
                    }
                    else
                    {
                        video_data = Double.NaN;
                        tmpTypeValue = 33;//For Displaying as TEXT
                    }
                    listItem[i].gdouData.Add(video_data);
                    listItem[i].gstrData.Add(txt);
                    listItem[i].gnyPotion.Add((int)potionx);

                    listItem[i].m_GraphData.Add(pt);

                    // Every GSR item ends with gnTypeValue -1, whatever its text parsed to.
                    listItem[i].gnTypeValue = -1; 
                }
            }
            // Here the running bounds start from frame 0's value rather than sentinels, and a unit
            // of exactly "-" forces "-" for every frame. Values 4, 2, 7 give min "4", "2", "2" and
            // max "4", "4", "7".
            for (int i = 0; i < countBlocks; i++) {
                double MinValue = 0;
                double MaxValue = 0;
                for (int j = 0; j < countFrame; j++) {
                    string stmin="";
                    string stmax = "";
                    if (j == 0) {
                        if (((String)listItem[i].strUnit).Equals("-")) {
                            stmin="-";
                            stmax="-";
                        } else {
                            MinValue = listItem[i].gdouData[j];
                            MaxValue = listItem[i].gdouData[j];
                            stmin = listItem[i].gdouData[j].ToString();
                            stmax = listItem[i].gdouData[j].ToString();
                        }
                    } else {
                         if (((String)listItem[i].strUnit).Equals("-")) {
                            stmin="-";
                            stmax="-";
                        } else {
                            if (MinValue > listItem[i].gdouData[j]) {
                                MinValue = listItem[i].gdouData[j];
                            }
                            if (MaxValue < listItem[i].gdouData[j]) {
                                MaxValue = listItem[i].gdouData[j];
                            }  
                            stmin = MinValue.ToString();
                            stmax = MaxValue.ToString();
                        }

                    }
                    listItem[i].listStrMin.Add(stmin);
                    listItem[i].listStrMax.Add(stmax);
                }
            }
        }
    }

    /// <summary>
    /// Element type of the ListViewSt and ppDisplayListSt lists created for each item.
    /// </summary>
    public class ListViewStruct {
        public ListViewStruct() { }
    }
}
