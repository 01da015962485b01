<?xml version="1.0" encoding="utf-8"?>
<!-- IF_DATA ETK_XETK (AML 2.11.0) of the generic A2L XML into ETK_XETK_DATA: project identification, devices, TP_BLOB,
     rasters, the synchronized DMA stimulation and the XCP settings. Input root: IF_DATA_ROOT with the sections
     ETK_XETK, SYNCHRONIZED_DMA_STIM and XCPplus. Unnamed A2L values are Element1..N, each value a SubElement (values of
     one kind on one line share an Element), so a block's n-th value is (*/SubElement)[n]. A line "TAG values" is an
     element TAG; a keyword alone on its line (as the A2L export writes MAILBOX, OCT_WORKINGPAGE, OMD, EBC,
     CAL_TOOL_PRESENT) is the value of an Element, its values those of the Elements after it: both forms are read. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/">
    <xsl:apply-templates select="IF_DATA_ROOT/ETK_XETK"/>
  </xsl:template>

  <xsl:template match="ETK_XETK">
    <ETK_XETK_DATA>
      <xsl:for-each select="ETK_XETK_LIST/PROJECT_IDENTIFICATION">
        <PROJECT_ID><xsl:value-of select="Element1/SubElement"/></PROJECT_ID>
      </xsl:for-each>
      <xsl:apply-templates select="ETK_XETK_LIST"/>
      <xsl:apply-templates select="TP_BLOB"/>
      <RASTERS>
        <xsl:apply-templates select="RASTER | SOURCE"/>
      </RASTERS>
      <xsl:apply-templates select="../SYNCHRONIZED_DMA_STIM"/>
      <!-- the IP address of the ETK_XETK block, else the one XCPplus XCP_ON_TCP_IP/XCP_ON_UDP_IP gives its ADDRESS -->
      <xsl:variable name="ip" select="IP_ADDRESS/Element1/SubElement | ../XCPplus/*/ADDRESS/Element1/SubElement"/>
      <xsl:if test="$ip">
        <XCP_SETTINGS>
          <IP_ADDRESS><xsl:value-of select="$ip"/></IP_ADDRESS>
        </XCP_SETTINGS>
      </xsl:if>
    </ETK_XETK_DATA>
  </xsl:template>

  <!-- ETK_XETK_LIST <version>, PROJECT_IDENTIFICATION "<id>" (above) and one block per device:
       ETK|XETK|XETKM|FETK|FETKM|METK <device id> (an ETK with its interface speed), CONFIG pairs, DISPLAY_NAME -->
  <xsl:template match="ETK_XETK_LIST">
    <ETK_XETK_DEVICES>
      <AMLVersion><xsl:value-of select="Element1/SubElement"/></AMLVersion>
      <ETKS><xsl:apply-templates select="ETK" mode="device"/></ETKS>
      <XETKS><xsl:apply-templates select="XETK" mode="device"/></XETKS>
      <XETKMS><xsl:apply-templates select="XETKM" mode="device"/></XETKMS>
      <FETKS><xsl:apply-templates select="FETK" mode="device"/></FETKS>
      <FETKMS><xsl:apply-templates select="FETKM" mode="device"/></FETKMS>
      <METKS><xsl:apply-templates select="METK" mode="device"/></METKS>
    </ETK_XETK_DEVICES>
  </xsl:template>

  <xsl:template match="*" mode="device">
    <xsl:element name="{name()}">
      <DEVICE_ID><xsl:value-of select="Element1/SubElement"/></DEVICE_ID>
      <xsl:if test="name() = 'ETK'">
        <xsl:for-each select="*[starts-with(name(), 'Element')]/SubElement[starts-with(., 'INTERFACE_SPEED_')]">
          <INTERFACE_SPEED><xsl:value-of select="."/></INTERFACE_SPEED>
        </xsl:for-each>
        <ETK_CONFIG/>
      </xsl:if>
      <XETK_CONFIG_PAIRS><xsl:apply-templates select="CONFIG"/></XETK_CONFIG_PAIRS>
      <xsl:for-each select="DISPLAY_NAME">
        <DISPLAY_NAME><xsl:value-of select="Element1/SubElement"/></DISPLAY_NAME>
      </xsl:for-each>
    </xsl:element>
  </xsl:template>

  <!-- CONFIG "<parameter>" "<value>" of a device, trace trigger, data freeze or raster -->
  <xsl:template match="CONFIG">
    <CONFIG>
      <PARAMETER><xsl:value-of select="Element1/SubElement[1]"/></PARAMETER>
      <VALUE><xsl:value-of select="Element1/SubElement[2]"/></VALUE>
    </CONFIG>
  </xsl:template>

  <!-- ETK_XETK_REF <device id>... -->
  <xsl:template match="ETK_XETK_REF">
    <ETK_XETK_REF>
      <xsl:for-each select="*/SubElement"><DEVICE_ID><xsl:value-of select="."/></DEVICE_ID></xsl:for-each>
    </ETK_XETK_REF>
  </xsl:template>

  <!-- TP_BLOB <version>: BYTE_ORDER <order>, DISTAB_CFG <version>, TIMER_CFG with TIMER <id> <period in us>,
       TRACE_TRIGGER_CFG with TRACE_TRIGGER <id> <address> each followed by its CONFIG pairs and ECU_ID, ML_ECU_DATA
       <index> PERFORMANCE_LIMIT, and the blocks below in the order of the model; the A2L export writes the order as
       the block's own value. The generic XML gathers the lines of one name of a block, so the CONFIG and ECU_ID lines
       after several TRACE_TRIGGER lines can't be told apart: they are read for a single trace trigger only. -->
  <xsl:template match="TP_BLOB">
    <TP_BLOB>
      <BYTE_ORDER><xsl:value-of select="BYTE_ORDER/Element1/SubElement | *[starts-with(name(), 'Element')]/SubElement[starts-with(., 'BYTE_ORDER_')]"/></BYTE_ORDER>
      <xsl:if test="DISTAB_CFG">
        <DISTAB_CFG>
          <VERSION><xsl:value-of select="DISTAB_CFG/Element1/SubElement"/></VERSION>
        </DISTAB_CFG>
      </xsl:if>
      <xsl:for-each select="TIMER_CFG">
        <TIMER_CFG>
          <xsl:for-each select="TIMER">
            <TIMER>
              <TIMER_ID><xsl:value-of select="Element1/SubElement[1]"/></TIMER_ID>
              <TIMER_PERIOD><xsl:value-of select="Element1/SubElement[2]"/></TIMER_PERIOD>
            </TIMER>
          </xsl:for-each>
        </TIMER_CFG>
      </xsl:for-each>
      <xsl:for-each select="TRACE_TRIGGER_CFG">
        <TRACE_TRIGGER_CFG>
          <xsl:for-each select="TRACE_TRIGGER">
            <TRACE_TRIGGER>
              <TRACE_TRIGGER_ID><xsl:value-of select="Element1/SubElement[1]"/></TRACE_TRIGGER_ID>
              <ADDRESS><xsl:value-of select="Element1/SubElement[2]"/></ADDRESS>
              <XETK_CONFIG_PAIRS>
                <xsl:if test="last() = 1"><xsl:apply-templates select="../CONFIG"/></xsl:if>
              </XETK_CONFIG_PAIRS>
              <xsl:if test="last() = 1">
                <xsl:for-each select="../ECU_ID"><ECU_ID><ECU_ID_VALUE><xsl:value-of select="Element1/SubElement"/></ECU_ID_VALUE></ECU_ID></xsl:for-each>
              </xsl:if>
            </TRACE_TRIGGER>
          </xsl:for-each>
        </TRACE_TRIGGER_CFG>
      </xsl:for-each>
      <xsl:if test="ML_ECU_DATA">
        <ML_ECU_DATA>
          <INDEX><xsl:value-of select="ML_ECU_DATA/Element1/SubElement"/></INDEX>
          <xsl:for-each select="ML_ECU_DATA/PERFORMANCE_LIMIT">
            <PERFORMANCE_LIMIT><xsl:value-of select="Element1/SubElement"/></PERFORMANCE_LIMIT>
          </xsl:for-each>
        </ML_ECU_DATA>
      </xsl:if>
      <!-- TRIGGER_SEGMENT_BASE <address> ETK_XETK_REF, ECU_EVENT_LIST <start address>, TABLE_ALIGNMENT <alignment> -->
      <xsl:for-each select="TRIGGER_SEGMENT_BASE">
        <TRIGGER_SEGMENT_BASE>
          <ADDRESS><xsl:value-of select="Element1/SubElement"/></ADDRESS>
          <xsl:apply-templates select="ETK_XETK_REF"/>
        </TRIGGER_SEGMENT_BASE>
      </xsl:for-each>
      <xsl:for-each select="ECU_EVENT_LIST">
        <ECU_EVENT_LIST><START_ADDRESS><xsl:value-of select="Element1/SubElement"/></START_ADDRESS></ECU_EVENT_LIST>
      </xsl:for-each>
      <xsl:for-each select="TABLE_ALIGNMENT">
        <TABLE_ALIGNMENT><xsl:value-of select="Element1/SubElement"/></TABLE_ALIGNMENT>
      </xsl:for-each>
      <!-- EVENT_CONFIG_OUTPUT_AREA <config area start> <size> <output area start> <size> LOCAL_DISTAB_AREA_ID -->
      <xsl:for-each select="EVENT_CONFIG_OUTPUT_AREA">
        <EVENT_CONFIG_OUTPUT_AREA>
          <START_CONFIGAREA_ADDRESS><xsl:value-of select="(*/SubElement)[1]"/></START_CONFIGAREA_ADDRESS>
          <CONFIGAREA_SIZE><xsl:value-of select="(*/SubElement)[2]"/></CONFIGAREA_SIZE>
          <START_OUTPUTAREA_ADDRESS><xsl:value-of select="(*/SubElement)[3]"/></START_OUTPUTAREA_ADDRESS>
          <OUTPUTAREA_SIZE><xsl:value-of select="(*/SubElement)[4]"/></OUTPUTAREA_SIZE>
          <xsl:for-each select="LOCAL_DISTAB_AREA_ID">
            <LOCAL_DISTAB_AREA_ID><xsl:value-of select="Element1/SubElement"/></LOCAL_DISTAB_AREA_ID>
          </xsl:for-each>
        </EVENT_CONFIG_OUTPUT_AREA>
      </xsl:for-each>
      <!-- DATA_ACQUISITION with PRIORITY_RANGE <first> <last> and ETK_XETK_REF -->
      <xsl:for-each select="DATA_ACQUISITION">
        <DATA_ACQUISITION>
          <xsl:for-each select="PRIORITY_RANGE">
            <PRIORITY_RANGE>
              <MINIMUM><xsl:value-of select="Element1/SubElement[1]"/></MINIMUM>
              <MAXIMUM><xsl:value-of select="Element1/SubElement[2]"/></MAXIMUM>
            </PRIORITY_RANGE>
          </xsl:for-each>
          <xsl:apply-templates select="ETK_XETK_REF"/>
        </DATA_ACQUISITION>
      </xsl:for-each>
      <!-- ECU_PROPERTY with OVERALL_PERFORMANCE <variables/s> <bytes/s> and CORE_PERFORMANCE <core> <variables/s> <bytes/s> -->
      <xsl:for-each select="ECU_PROPERTY">
        <ECU_PROPERTY>
          <xsl:for-each select="OVERALL_PERFORMANCE">
            <OVERALL_PERFORMANCE>
              <OVERALL_VARIABLES_PERSECOND><xsl:value-of select="Element1/SubElement[1]"/></OVERALL_VARIABLES_PERSECOND>
              <OVERALL_BYTES_PERSECOND><xsl:value-of select="Element1/SubElement[2]"/></OVERALL_BYTES_PERSECOND>
            </OVERALL_PERFORMANCE>
          </xsl:for-each>
          <xsl:for-each select="CORE_PERFORMANCE">
            <CORE_PERFORMANCE>
              <CORE><xsl:value-of select="Element1/SubElement[1]"/></CORE>
              <VARIABLES_PERSECOND><xsl:value-of select="Element1/SubElement[2]"/></VARIABLES_PERSECOND>
              <BYTES_PERSECOND><xsl:value-of select="Element1/SubElement[3]"/></BYTES_PERSECOND>
            </CORE_PERFORMANCE>
          </xsl:for-each>
        </ECU_PROPERTY>
      </xsl:for-each>
      <!-- TRIGGER_CFG with TRIGGER <number> DIRECT|INDIRECT [ECU_ID <id>] and ETK_XETK_REF -->
      <xsl:for-each select="TRIGGER_CFG">
        <TRIGGER_CFG>
          <xsl:for-each select="TRIGGER">
            <TRIGGER>
              <TRIGGER_NUMBER><xsl:value-of select="(*/SubElement)[1]"/></TRIGGER_NUMBER>
              <TRIGGER_TYPE><xsl:value-of select="(*/SubElement)[2]"/></TRIGGER_TYPE>
              <xsl:if test="(*/SubElement)[3] = 'ECU_ID'">
                <ECU_ID><ECU_ID_VALUE><xsl:value-of select="(*/SubElement)[4]"/></ECU_ID_VALUE></ECU_ID>
              </xsl:if>
            </TRIGGER>
          </xsl:for-each>
          <xsl:apply-templates select="ETK_XETK_REF"/>
        </TRIGGER_CFG>
      </xsl:for-each>
      <!-- CODE_CHK <data address> <external RAM address> <data length> PATTERN_REFRESH_TIMEOUT ERROR_BEHAVIOR -->
      <xsl:for-each select="CODE_CHK">
        <CODE_CHK>
          <DATA_ADDRESS><xsl:value-of select="(*/SubElement)[1]"/></DATA_ADDRESS>
          <DATA_LENGTH><xsl:value-of select="(*/SubElement)[3]"/></DATA_LENGTH>
          <EXRAM_ADDRESS><xsl:value-of select="(*/SubElement)[2]"/></EXRAM_ADDRESS>
          <xsl:for-each select="PATTERN_REFRESH_TIMEOUT">
            <REFRESH_TIMEOUT><xsl:value-of select="Element1/SubElement"/></REFRESH_TIMEOUT>
          </xsl:for-each>
          <xsl:for-each select="ERROR_BEHAVIOR">
            <CODE_CHECK_ERROR_BHVR><xsl:value-of select="Element1/SubElement"/></CODE_CHECK_ERROR_BHVR>
          </xsl:for-each>
        </CODE_CHK>
      </xsl:for-each>
      <!-- COLDSTART_HANDSHAKE <address> WAIT <pattern>... READY <pattern>... ETK_XETK_REF -->
      <xsl:for-each select="COLDSTART_HANDSHAKE">
        <COLDSTART_PATTERN>
          <ADDRESS><xsl:value-of select="Element1/SubElement"/></ADDRESS>
          <xsl:for-each select="WAIT">
            <WAIT_PATTERN><xsl:for-each select="*/SubElement"><PATTERN><xsl:value-of select="."/></PATTERN></xsl:for-each></WAIT_PATTERN>
          </xsl:for-each>
          <xsl:for-each select="READY">
            <READY_PATTERN><xsl:for-each select="*/SubElement"><PATTERN><xsl:value-of select="."/></PATTERN></xsl:for-each></READY_PATTERN>
          </xsl:for-each>
          <xsl:apply-templates select="ETK_XETK_REF"/>
        </COLDSTART_PATTERN>
      </xsl:for-each>
      <!-- PAGE_SWITCH_METHOD <version>, MAILBOX <version> <setup time> <address>, AUTOSTART_BEHAVIOR <behaviour>,
           OCT_WORKINGPAGE and OCT_REFERENCEPAGE <type> <address> <length>, OMD <address> <cid> <version> <length>
           <emulation handles>, EBC <address> <cid> <version> <length>, CODE_CHK_PATTERN_WP <address>, ETK_XETK_REF -->
      <xsl:for-each select="PAGE_SWITCH_METHOD">
        <PAGE_SWITCH_METHOD>
          <VERSION><xsl:value-of select="Element1/SubElement"/></VERSION>
          <xsl:for-each select="MAILBOX | *[SubElement = 'MAILBOX']">
            <MAILBOX>
              <VERSION><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[1]"/></VERSION>
              <SETUP_TIME><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[2]"/></SETUP_TIME>
              <ADDRESS><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[3]"/></ADDRESS>
            </MAILBOX>
          </xsl:for-each>
          <xsl:for-each select="AUTOSTART_BEHAVIOR">
            <AUTOSTART_BEHAVIOUR><xsl:value-of select="Element1/SubElement"/></AUTOSTART_BEHAVIOUR>
          </xsl:for-each>
          <xsl:for-each select="OCT_WORKINGPAGE | *[SubElement = 'OCT_WORKINGPAGE']">
            <OCT_WP>
              <TYPE><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[1]"/></TYPE>
              <ADDRESS><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[2]"/></ADDRESS>
              <LENGTH><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[3]"/></LENGTH>
            </OCT_WP>
          </xsl:for-each>
          <xsl:for-each select="OCT_REFERENCEPAGE | *[SubElement = 'OCT_REFERENCEPAGE']">
            <OCT_RP>
              <TYPE><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[1]"/></TYPE>
              <ADDRESS><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[2]"/></ADDRESS>
              <LENGTH><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[3]"/></LENGTH>
            </OCT_RP>
          </xsl:for-each>
          <xsl:for-each select="OMD | *[SubElement = 'OMD']">
            <OMD>
              <OMD_ADDRESS><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[1]"/></OMD_ADDRESS>
              <OMD_CID><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[2]"/></OMD_CID>
              <OMD_VERSION><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[3]"/></OMD_VERSION>
              <OMD_MAX_LENGTH><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[4]"/></OMD_MAX_LENGTH>
              <OMD_NUMBER_OF_EMU_HANDLES><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[5]"/></OMD_NUMBER_OF_EMU_HANDLES>
            </OMD>
          </xsl:for-each>
          <xsl:for-each select="EBC | *[SubElement = 'EBC']">
            <EBC>
              <EBC_ADDRESS><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[1]"/></EBC_ADDRESS>
              <EBC_CID><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[2]"/></EBC_CID>
              <EBC_VERSION><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[3]"/></EBC_VERSION>
              <EBC_MAX_LENGTH><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[4]"/></EBC_MAX_LENGTH>
            </EBC>
          </xsl:for-each>
          <xsl:for-each select="CODE_CHK_PATTERN_WP">
            <CODE_CHK_PATTERN_WP><ADDRESS><xsl:value-of select="Element1/SubElement"/></ADDRESS></CODE_CHK_PATTERN_WP>
          </xsl:for-each>
          <xsl:apply-templates select="ETK_XETK_REF"/>
        </PAGE_SWITCH_METHOD>
      </xsl:for-each>
      <!-- CAL_WAKEUP with CAL_WAKEUP_PIN <pin>, CAL_TOOL_PRESENT <address> <pattern> <timeout> and ETK_XETK_REF -->
      <xsl:for-each select="CAL_WAKEUP">
        <CAL_WAKEUP>
          <xsl:for-each select="CAL_WAKEUP_PIN">
            <CAL_WAKEUP_PIN><xsl:value-of select="Element1/SubElement"/></CAL_WAKEUP_PIN>
          </xsl:for-each>
          <xsl:for-each select="CAL_TOOL_PRESENT | *[SubElement = 'CAL_TOOL_PRESENT']">
            <CAL_TOOL_PRESENT>
              <ADDRESS><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[1]"/></ADDRESS>
              <PATTERN><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[2]"/></PATTERN>
              <TIMEOUT><xsl:value-of select="(*/SubElement | following-sibling::*/SubElement)[3]"/></TIMEOUT>
            </CAL_TOOL_PRESENT>
          </xsl:for-each>
          <xsl:apply-templates select="ETK_XETK_REF"/>
        </CAL_WAKEUP>
      </xsl:for-each>
      <xsl:for-each select="DATA_FREEZE">
        <DATA_FREEZE><xsl:apply-templates select="CONFIG"/></DATA_FREEZE>
      </xsl:for-each>
      <RESERVED_MEMORIES/>
      <MAILBOXES/>
      <PRESENCE_PATTERNS/>
      <VERSION><xsl:value-of select="Element1/SubElement"/></VERSION>
    </TP_BLOB>
  </xsl:template>

  <!-- RASTER "<name>" <id> <priority> <min time> <cse unit> <period number>,
       ETK_XETK_SPECIFIC <device id> TIMER|TRIGGER|TRACE <number> -->
  <xsl:template match="RASTER">
    <RASTER>
      <RASTER_NAME><xsl:value-of select="Element1/SubElement"/></RASTER_NAME>
      <MINIMAL_PERIOD_NO><xsl:value-of select="Element6/SubElement"/></MINIMAL_PERIOD_NO>
      <CSE_UNIT><xsl:value-of select="Element5/SubElement"/></CSE_UNIT>
      <QP_BLOB>
        <RASTER_ID><xsl:value-of select="Element2/SubElement"/></RASTER_ID>
        <RASTER_PRIORITY><xsl:value-of select="Element3/SubElement"/></RASTER_PRIORITY>
        <RASTER_MIN_TIME><xsl:value-of select="Element4/SubElement"/></RASTER_MIN_TIME>
        <ETK_XETK_SPECIFICS>
          <xsl:for-each select="ETK_XETK_SPECIFIC">
            <ETK_XETK_SPECIFIC>
              <ETK_XETK_REF><DEVICE_ID><xsl:value-of select="Element1/SubElement"/></DEVICE_ID></ETK_XETK_REF>
              <TRIGGER_TYPE>DIRECT</TRIGGER_TYPE>
              <xsl:choose>
                <xsl:when test="Element2/SubElement = 'TIMER'"><TIMER><xsl:value-of select="Element3/SubElement"/></TIMER></xsl:when>
                <xsl:when test="Element2/SubElement = 'TRIGGER'"><TRIGGER_NO><xsl:value-of select="Element3/SubElement"/></TRIGGER_NO></xsl:when>
                <xsl:when test="Element2/SubElement = 'TRACE'"><TRACE_TRIGGER><xsl:value-of select="Element3/SubElement"/></TRACE_TRIGGER></xsl:when>
              </xsl:choose>
            </ETK_XETK_SPECIFIC>
          </xsl:for-each>
        </ETK_XETK_SPECIFICS>
      </QP_BLOB>
    </RASTER>
  </xsl:template>

  <!-- A raster as the A2L export writes it: SOURCE "<name>" <cse unit> <period number>, QP_BLOB <id> <priority>
       <min time>, ETK_XETK_SPECIFIC with TIMER_REF|TRG_NBR|TRACE_TRIGGER_REF|STIM_EVENT|START_MEASUREMENT_EVENT
       <number>, DIRECT or INDIRECT <flag>, CONFIG pairs, DISTAB_LAYOUT <table address> <table count> <output address>
       <output length>, BYPASS_LAYOUT <address> <length>, RESERVED_RASTER_DISTAB_SETUP_XETK, ECU_PROPERTY with
       PERFORMANCE <core> <variables/s> <bytes/s> and NOT_ALLOWED_..._BITS, and ETK_XETK_REF <device id>... -->
  <xsl:template match="SOURCE">
    <RASTER>
      <RASTER_NAME><xsl:value-of select="Element1/SubElement"/></RASTER_NAME>
      <MINIMAL_PERIOD_NO><xsl:value-of select="Element3/SubElement"/></MINIMAL_PERIOD_NO>
      <CSE_UNIT><xsl:value-of select="Element2/SubElement"/></CSE_UNIT>
      <QP_BLOB>
        <RASTER_ID><xsl:value-of select="QP_BLOB/Element1/SubElement"/></RASTER_ID>
        <RASTER_PRIORITY><xsl:value-of select="QP_BLOB/Element2/SubElement"/></RASTER_PRIORITY>
        <RASTER_MIN_TIME><xsl:value-of select="QP_BLOB/Element3/SubElement"/></RASTER_MIN_TIME>
        <ETK_XETK_SPECIFICS>
          <xsl:for-each select="QP_BLOB/ETK_XETK_SPECIFIC">
            <ETK_XETK_SPECIFIC>
              <xsl:apply-templates select="ETK_XETK_REF"/>
              <xsl:for-each select="ECU_PROPERTY">
                <ECU_PROPERTY>
                  <PERFORMANCE>
                    <CORE><xsl:value-of select="PERFORMANCE/Element1/SubElement[1]"/></CORE>
                    <VARIABLES_PERSECOND><xsl:value-of select="PERFORMANCE/Element1/SubElement[2]"/></VARIABLES_PERSECOND>
                    <BYTES_PERSECOND><xsl:value-of select="PERFORMANCE/Element1/SubElement[3]"/></BYTES_PERSECOND>
                  </PERFORMANCE>
                  <xsl:for-each select="*/SubElement[starts-with(., 'NOT_ALLOWED_')]">
                    <NOT_ALLOWED_BITS><xsl:value-of select="."/></NOT_ALLOWED_BITS>
                  </xsl:for-each>
                </ECU_PROPERTY>
              </xsl:for-each>
              <xsl:choose>
                <xsl:when test="INDIRECT">
                  <TRIGGER_TYPE>INDIRECT</TRIGGER_TYPE>
                </xsl:when>
                <xsl:otherwise>
                  <TRIGGER_TYPE>DIRECT</TRIGGER_TYPE>
                </xsl:otherwise>
              </xsl:choose>
              <xsl:for-each select="TIMER_REF"><TIMER><xsl:value-of select="Element1/SubElement"/></TIMER></xsl:for-each>
              <xsl:for-each select="TRG_NBR"><TRIGGER_NO><xsl:value-of select="Element1/SubElement"/></TRIGGER_NO></xsl:for-each>
              <xsl:for-each select="TRACE_TRIGGER_REF"><TRACE_TRIGGER><xsl:value-of select="Element1/SubElement"/></TRACE_TRIGGER></xsl:for-each>
              <xsl:for-each select="INDIRECT"><TRIGGER_FLAG><xsl:value-of select="Element1/SubElement"/></TRIGGER_FLAG></xsl:for-each>
              <xsl:for-each select="STIM_EVENT"><STIM_EVENT><xsl:value-of select="Element1/SubElement"/></STIM_EVENT></xsl:for-each>
              <xsl:for-each select="START_MEASUREMENT_EVENT"><START_MEASUREMENT_EVENT><xsl:value-of select="Element1/SubElement"/></START_MEASUREMENT_EVENT></xsl:for-each>
              <xsl:for-each select="DISTAB_LAYOUT">
                <QP_DISTAB>
                  <ADDRESS><xsl:value-of select="(*/SubElement)[1]"/></ADDRESS>
                  <LENGTH><xsl:value-of select="(*/SubElement)[2]"/></LENGTH>
                  <OUTPUT_ADDRESS><xsl:value-of select="(*/SubElement)[3]"/></OUTPUT_ADDRESS>
                  <OUTPUT_LENGTH><xsl:value-of select="(*/SubElement)[4]"/></OUTPUT_LENGTH>
                </QP_DISTAB>
              </xsl:for-each>
              <xsl:for-each select="BYPASS_LAYOUT">
                <BYPASS>
                  <ADDRESS><xsl:value-of select="(*/SubElement)[1]"/></ADDRESS>
                  <LENGTH><xsl:value-of select="(*/SubElement)[2]"/></LENGTH>
                </BYPASS>
              </xsl:for-each>
              <xsl:if test="*/SubElement = 'RESERVED_RASTER_DISTAB_SETUP_XETK'">
                <RESERVED_RASTER_DISTAB_SETUP_XETK/>
              </xsl:if>
              <XETK_CONFIG_PAIRS><xsl:apply-templates select="CONFIG"/></XETK_CONFIG_PAIRS>
            </ETK_XETK_SPECIFIC>
          </xsl:for-each>
        </ETK_XETK_SPECIFICS>
      </QP_BLOB>
    </RASTER>
  </xsl:template>

  <!-- SYNCHRONIZED_DMA_STIM <AML version> with MAILBOX <version> <address>. The A2L holds no selection: the block
       stands for a configured and selected method (SELECTED 1), as the data model check asks of rasters with a stim
       event (DataModelChecker.CheckSynchronizedDmaStim). -->
  <xsl:template match="SYNCHRONIZED_DMA_STIM">
    <BYPASS_METHODS>
      <SYNCHRONIZED_DMA_STIM>
        <VERSION><xsl:value-of select="(MAILBOX/*/SubElement)[1]"/></VERSION>
        <SELECTED>1</SELECTED>
        <MAILBOX_ADDRESS><xsl:value-of select="(MAILBOX/*/SubElement)[2]"/></MAILBOX_ADDRESS>
      </SYNCHRONIZED_DMA_STIM>
    </BYPASS_METHODS>
  </xsl:template>
</xsl:stylesheet>
