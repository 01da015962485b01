<?xml version="1.0" encoding="utf-8"?>
<!-- XCT project data from the generic A2L XML: network settings (IF_DATA XCPplus XCP_ON_TCP_IP/XCP_ON_UDP_IP
     <version> <port> with ADDRESS "<IP address>" and TRANSPORT_LAYER_INSTANCE "<name>", or an IP_ADDRESS in IF_DATA
     ETK_XETK) and the AML versions (ETK_XETK_LIST version, XCPplus version per occurrence). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/A2L_DATA">
    <xsl:variable name="module" select="PROJECT/MODULE"/>
    <xsl:variable name="tcp" select="$module/IF_DATA/XCPplus/XCP_ON_TCP_IP"/>
    <xsl:variable name="udp" select="$module/IF_DATA/XCPplus/XCP_ON_UDP_IP"/>
    <XCT_PROJECT_DATA>
      <NETWORK_SETTINGS>
        <IP_ADDRESS><xsl:value-of select="($tcp | $udp)/ADDRESS/Element1/SubElement | $module/IF_DATA/ETK_XETK/IP_ADDRESS/Element1/SubElement"/></IP_ADDRESS>
        <xsl:for-each select="(($tcp | $udp)[1]/*[starts-with(name(), 'Element')]/SubElement)[2]">
          <XCP_PORT><xsl:value-of select="."/></XCP_PORT>
        </xsl:for-each>
        <TCP_TRANSPORT_INSTANCE><xsl:value-of select="$tcp/TRANSPORT_LAYER_INSTANCE/Element1/SubElement"/></TCP_TRANSPORT_INSTANCE>
        <UDP_TRANSPORT_INSTANCE><xsl:value-of select="$udp/TRANSPORT_LAYER_INSTANCE/Element1/SubElement"/></UDP_TRANSPORT_INSTANCE>
      </NETWORK_SETTINGS>
      <AML_VERSIONS>
        <ETK_XETK><xsl:value-of select="$module/IF_DATA/ETK_XETK/ETK_XETK_LIST/Element1/SubElement"/></ETK_XETK>
        <xsl:for-each select="$module/IF_DATA/XCPplus">
          <XCP><xsl:value-of select="Element1/SubElement"/></XCP>
        </xsl:for-each>
      </AML_VERSIONS>
    </XCT_PROJECT_DATA>
  </xsl:template>
</xsl:stylesheet>
