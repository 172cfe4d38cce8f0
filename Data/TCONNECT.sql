-- T-Connect (010_PeldeTorInfra)
-- SQLite schema of the T-Connect API and Servidor: the 36 TB_* tables of 010's EF model
-- (PeldeTorContext), generated with GenerateCreateScript() for SQLite and changed only where
-- SQLite refuses the model's SQL Server types: INT keys with AUTOINCREMENT are INTEGER, and
-- NVARCHAR(MAX) is TEXT.
-- TB_PESSOA.id_Empresa and id_Departamento (optional in the model) are ON DELETE SET NULL: deleting a
-- company or department with no new one leaves its people, already made inactive, without it.
-- Create the database with: sqlite3 Data/TCONNECT.db < Data/TCONNECT.sql

CREATE TABLE "TB_ACESSO" (
    "id_Acesso" INTEGER NOT NULL CONSTRAINT "id_Acesso" PRIMARY KEY AUTOINCREMENT,
    "dsc_Acesso" VARCHAR(50) NOT NULL,
    "ind_Domingo" SMALLINT NULL,
    "ind_Segunda" SMALLINT NULL,
    "ind_Terca" SMALLINT NULL,
    "ind_Quarta" SMALLINT NULL,
    "ind_Quinta" SMALLINT NULL,
    "ind_Sexta" SMALLINT NULL,
    "ind_Sabado" SMALLINT NULL,
    "ind_Feriado" SMALLINT NULL,
    "ind_DuplaEntrada" SMALLINT NULL,
    "hr_HoraInicial" VARCHAR(4) NULL,
    "hr_HoraFinal" VARCHAR(4) NULL
);

CREATE TABLE "TB_AREA" (
    "id_Area" INTEGER NOT NULL CONSTRAINT "id_Area" PRIMARY KEY AUTOINCREMENT,
    "dsc_Area" VARCHAR(200) NULL,
    "ind_Ativo" SMALLINT NULL,
    "ind_AntiDuplaEntrada" SMALLINT NULL,
    "ind_Externo" SMALLINT NOT NULL
);

CREATE TABLE "TB_CATEGORIA" (
    "id_Categoria" INTEGER NOT NULL CONSTRAINT "id_Categoria" PRIMARY KEY AUTOINCREMENT,
    "dsc_Categoria" VARCHAR(200) NULL,
    "ind_Visitante" SMALLINT NULL,
    "ind_Ativo" SMALLINT NULL
);

CREATE TABLE "TB_CONFIGURACAO" (
    "id_Configuracao" INTEGER NOT NULL CONSTRAINT "id_Configuracao" PRIMARY KEY AUTOINCREMENT,
    "dsc_Parametro" VARCHAR(100) NOT NULL,
    "dsc_TamanhoCampo" INT NOT NULL,
    "ind_Habilitado" SMALLINT NULL,
    "ind_Obrigatorio" SMALLINT NULL,
    "ind_Pessoa" SMALLINT NULL,
    "ind_Visitante" SMALLINT NULL
);

CREATE TABLE "TB_CONFIGURACAOCATEGORIA" (
    "id_ConfiguracaoCategoria" INTEGER NOT NULL CONSTRAINT "id_ConfiguracaoCategoria" PRIMARY KEY AUTOINCREMENT,
    "id_Categoria" INT NOT NULL,
    "id_Empresa" INT NOT NULL,
    "id_Departamento" INT NOT NULL
);

CREATE TABLE "TB_DEPARTAMENTO" (
    "id_Departamento" INTEGER NOT NULL CONSTRAINT "id_Departamento" PRIMARY KEY AUTOINCREMENT,
    "dsc_Departamento" VARCHAR(200) NOT NULL,
    "ind_Ativo" SMALLINT NOT NULL
);

CREATE TABLE "TB_DOCUMENTOCONFIG" (
    "id_DocumentoConfig" INTEGER NOT NULL CONSTRAINT "id_DocumentoConfig" PRIMARY KEY AUTOINCREMENT,
    "dsc_CodigoFuncional" VARCHAR(20) NULL,
    "dsc_Documento" VARCHAR(200) NULL,
    "dsc_Label" VARCHAR(200) NULL,
    "dsc_Validacao" TEXT NULL,
    "dsc_ValidacaoMensagem" VARCHAR(200) NULL,
    "ind_Validade" SMALLINT NULL,
    "dsc_ValidadeMensagem" VARCHAR(200) NULL
);

CREATE TABLE "TB_EMPRESA" (
    "id_Empresa" INTEGER NOT NULL CONSTRAINT "id_Empresa" PRIMARY KEY AUTOINCREMENT,
    "dsc_Empresa" VARCHAR(200) NOT NULL,
    "ind_Ativo" SMALLINT NOT NULL,
    "dsc_Observacao" VARCHAR(200) NULL
);

CREATE TABLE "TB_FERIADO" (
    "id_Feriado" INTEGER NOT NULL CONSTRAINT "id_Feriado" PRIMARY KEY AUTOINCREMENT,
    "dsc_Feriado" VARCHAR(200) NOT NULL,
    "dt_feriado" VARCHAR(20) NOT NULL,
    "ind_Ativo" SMALLINT NOT NULL
);

CREATE TABLE "TB_FUNCAO" (
    "id_Funcao" INTEGER NOT NULL CONSTRAINT "id_Funcao" PRIMARY KEY AUTOINCREMENT,
    "dsc_CodigoFuncional" VARCHAR(50) NOT NULL,
    "dsc_Funcao" VARCHAR(200) NOT NULL,
    "ind_Ativo" SMALLINT NOT NULL
);

CREATE TABLE "TB_LICENCIAMENTO" (
    "id_Licenciamento" INTEGER NOT NULL CONSTRAINT "id_Licenciamento" PRIMARY KEY AUTOINCREMENT,
    "dsc_Numero" VARCHAR(20) NOT NULL,
    "dsc_Licenca" TEXT NOT NULL
);

CREATE TABLE "TB_MENSAGEM" (
    "id_Mensagem" INTEGER NOT NULL CONSTRAINT "id_Mensagem" PRIMARY KEY AUTOINCREMENT,
    "dsc_Mensagem" VARCHAR(200) NULL,
    "dsc_MensagemDisplay" VARCHAR(200) NULL
);

CREATE TABLE "TB_OPERADOR" (
    "id_Operador" INTEGER NOT NULL CONSTRAINT "id_Operador" PRIMARY KEY AUTOINCREMENT,
    "dsc_Nome" VARCHAR(50) NOT NULL,
    "dsc_Descricao" VARCHAR(200) NULL,
    "dsc_Senha" VARCHAR(255) NOT NULL,
    "ind_Ativo" SMALLINT NOT NULL,
    "ind_Coacao" SMALLINT NULL,
    "ind_TrocarSenha" SMALLINT NULL,
    "ind_FuncaoAutomatica" SMALLINT NULL
);

CREATE TABLE "TB_TIPOCARTAO" (
    "id_TipoCartao" INTEGER NOT NULL CONSTRAINT "id_TipoCartao" PRIMARY KEY AUTOINCREMENT,
    "dsc_TipoCartao" VARCHAR(200) NOT NULL,
    "ind_Ativo" SMALLINT NOT NULL
);

CREATE TABLE "TB_TIPOEQUIPAMENTOFACIAL" (
    "id_TipoFacial" INTEGER NOT NULL CONSTRAINT "id_TipoFacial" PRIMARY KEY AUTOINCREMENT,
    "dsc_Nome" NVARCHAR(50) NOT NULL
);

CREATE TABLE "TB_VEICULO" (
    "id_Veiculo" INTEGER NOT NULL CONSTRAINT "id_Veiculo" PRIMARY KEY AUTOINCREMENT,
    "dsc_Placa" VARCHAR(10) NOT NULL,
    "dsc_Marca" VARCHAR(50) NULL,
    "dsc_Modelo" VARCHAR(50) NULL,
    "dsc_Cor" VARCHAR(50) NULL
);

CREATE TABLE "TB_CONFIGURACAOCATEGORIAACESSOS" (
    "id_ConfiguracaoCategoriaAcessos" INTEGER NOT NULL CONSTRAINT "id_ConfiguracaoCategoriaAcessos" PRIMARY KEY AUTOINCREMENT,
    "id_ConfiguracaoCategoria" INT NOT NULL,
    "id_Acesso" INT NOT NULL,
    CONSTRAINT "FK_TB_CONFIGURACAOCATEGORIAACESSOS_TB_ACESSO_id_Acesso" FOREIGN KEY ("id_Acesso") REFERENCES "TB_ACESSO" ("id_Acesso") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_CONFIGURACAOCATEGORIAACESSOS_TB_CONFIGURACAOCATEGORIA_id_ConfiguracaoCategoria" FOREIGN KEY ("id_ConfiguracaoCategoria") REFERENCES "TB_CONFIGURACAOCATEGORIA" ("id_ConfiguracaoCategoria") ON DELETE CASCADE
);

CREATE TABLE "TB_CONFIGURACAOCATEGORIAAREAS" (
    "id_ConfiguracaoCategoriaAreas" INTEGER NOT NULL CONSTRAINT "id_ConfiguracaoCategoriaAreas" PRIMARY KEY AUTOINCREMENT,
    "id_ConfiguracaoCategoria" INT NOT NULL,
    "id_Area" INT NOT NULL,
    CONSTRAINT "FK_TB_CONFIGURACAOCATEGORIAAREAS_TB_AREA_id_Area" FOREIGN KEY ("id_Area") REFERENCES "TB_AREA" ("id_Area") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_CONFIGURACAOCATEGORIAAREAS_TB_CONFIGURACAOCATEGORIA_id_ConfiguracaoCategoria" FOREIGN KEY ("id_ConfiguracaoCategoria") REFERENCES "TB_CONFIGURACAOCATEGORIA" ("id_ConfiguracaoCategoria") ON DELETE CASCADE
);

CREATE TABLE "TB_PESSOA" (
    "PIN" VARCHAR(20) NOT NULL CONSTRAINT "PIN" PRIMARY KEY,
    "id_Categoria" INT NOT NULL,
    "id_Empresa" INT NULL,
    "id_Departamento" INT NULL,
    "id_AreaAtual" INT NULL,
    "dsc_Nome" VARCHAR(200) NULL,
    "dsc_Empresa" VARCHAR(200) NULL,
    "ind_Ativo" SMALLINT NULL,
    "dsc_Funcao" VARCHAR(200) NULL,
    "dsc_Observacao" VARCHAR(200) NULL,
    "dsc_Email" VARCHAR(100) NULL,
    "dsc_Telefone" VARCHAR(20) NULL,
    "ind_Visitante" SMALLINT NOT NULL,
    "ind_DadosSensiveis" SMALLINT NOT NULL,
    "ind_Termo" SMALLINT NOT NULL,
    "ind_DuplaEntrada" SMALLINT NOT NULL,
    "dt_Cadastro" DATETIME NULL,
    "dt_Alteracao" DATETIME NULL,
    CONSTRAINT "FK_TB_PESSOA_TB_CATEGORIA_id_Categoria" FOREIGN KEY ("id_Categoria") REFERENCES "TB_CATEGORIA" ("id_Categoria") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_PESSOA_TB_DEPARTAMENTO_id_Departamento" FOREIGN KEY ("id_Departamento") REFERENCES "TB_DEPARTAMENTO" ("id_Departamento") ON DELETE SET NULL,
    CONSTRAINT "FK_TB_PESSOA_TB_EMPRESA_id_Empresa" FOREIGN KEY ("id_Empresa") REFERENCES "TB_EMPRESA" ("id_Empresa") ON DELETE SET NULL
);

CREATE TABLE "TB_CATEGORIAOPERADOR" (
    "id_CategoriaOperador" INTEGER NOT NULL CONSTRAINT "id_CategoriaOperador" PRIMARY KEY AUTOINCREMENT,
    "id_Categoria" INT NOT NULL,
    "id_Operador" INT NOT NULL,
    "ind_Ler" TINYINT NOT NULL,
    "ind_Alterar" TINYINT NOT NULL,
    "ind_Incluir" TINYINT NOT NULL,
    "ind_Deletar" TINYINT NOT NULL,
    CONSTRAINT "FK_TB_CATEGORIAOPERADOR_TB_CATEGORIA_id_Categoria" FOREIGN KEY ("id_Categoria") REFERENCES "TB_CATEGORIA" ("id_Categoria") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_CATEGORIAOPERADOR_TB_OPERADOR_id_Operador" FOREIGN KEY ("id_Operador") REFERENCES "TB_OPERADOR" ("id_Operador") ON DELETE CASCADE
);

CREATE TABLE "TB_FUNCAOOPERADOR" (
    "id_FuncaoOperador" INTEGER NOT NULL CONSTRAINT "id_FuncaoOperador" PRIMARY KEY AUTOINCREMENT,
    "id_Funcao" INT NOT NULL,
    "id_Operador" INT NOT NULL,
    "ind_Ler" TINYINT NOT NULL,
    "ind_Alterar" TINYINT NOT NULL,
    "ind_Incluir" TINYINT NOT NULL,
    "ind_Deletar" TINYINT NOT NULL,
    CONSTRAINT "FK_TB_FUNCAOOPERADOR_TB_FUNCAO_id_Funcao" FOREIGN KEY ("id_Funcao") REFERENCES "TB_FUNCAO" ("id_Funcao") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_FUNCAOOPERADOR_TB_OPERADOR_id_Operador" FOREIGN KEY ("id_Operador") REFERENCES "TB_OPERADOR" ("id_Operador") ON DELETE CASCADE
);

CREATE TABLE "TB_LOGOPERACAO" (
    "id_LogOperacao" INTEGER NOT NULL CONSTRAINT "id_LogOperacao" PRIMARY KEY AUTOINCREMENT,
    "id_Operador" INT NOT NULL,
    "id_Funcao" INT NOT NULL,
    "dt_Operacao" VARCHAR(8) NULL,
    "hr_Operacao" VARCHAR(4) NULL,
    "dsc_Operacao" TEXT NULL,
    CONSTRAINT "FK_TB_LOGOPERACAO_TB_FUNCAO_id_Funcao" FOREIGN KEY ("id_Funcao") REFERENCES "TB_FUNCAO" ("id_Funcao") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_LOGOPERACAO_TB_OPERADOR_id_Operador" FOREIGN KEY ("id_Operador") REFERENCES "TB_OPERADOR" ("id_Operador") ON DELETE CASCADE
);

CREATE TABLE "TB_EQUIPAMENTOFACIAL" (
    "id_Facial" INTEGER NOT NULL CONSTRAINT "id_Facial" PRIMARY KEY AUTOINCREMENT,
    "dsc_Facial" NVARCHAR(30) NOT NULL,
    "id_TipoFacial" INT NOT NULL,
    "dsc_URL" NVARCHAR(200) NOT NULL,
    "dsc_Observacao" NVARCHAR(200) NULL,
    "ind_Ativo" SMALLINT NOT NULL,
    "dsc_Porta" NVARCHAR(20) NULL,
    "dsc_User" NVARCHAR(50) NOT NULL,
    "dsc_Senha" TEXT NOT NULL,
    "ind_PassagemAutomatica" SMALLINT NOT NULL,
    "ind_TempoRele" INT NOT NULL,
    "ind_BaixaAutomaticaVisitante" SMALLINT NOT NULL,
    "ind_BaixaAutomaticaProvisorio" SMALLINT NOT NULL,
    "dsc_ServidorEventos" NVARCHAR(200) NULL,
    "dsc_DataHoraOffline" NVARCHAR(14) NULL,
    "dsc_DataHoraOnline" NVARCHAR(14) NULL,
    "dsc_Series" NVARCHAR(50) NULL,
    "ind_ValidacaoOnline" SMALLINT NULL,
    CONSTRAINT "FK_TB_EQUIPAMENTOFACIAL_TB_TIPOEQUIPAMENTOFACIAL_id_TipoFacial" FOREIGN KEY ("id_TipoFacial") REFERENCES "TB_TIPOEQUIPAMENTOFACIAL" ("id_TipoFacial") ON DELETE CASCADE
);

CREATE TABLE "TB_AREAPESSOA" (
    "id_AreaPessoa" INTEGER NOT NULL CONSTRAINT "id_AreaPessoa" PRIMARY KEY AUTOINCREMENT,
    "id_Area" INT NOT NULL,
    "PIN" VARCHAR(20) NOT NULL,
    CONSTRAINT "FK_TB_AREAPESSOA_TB_AREA_id_Area" FOREIGN KEY ("id_Area") REFERENCES "TB_AREA" ("id_Area") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_AREAPESSOA_TB_PESSOA_PIN" FOREIGN KEY ("PIN") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE
);

CREATE TABLE "TB_CARTAO" (
    "id_Cartao" INTEGER NOT NULL CONSTRAINT "id_Cartao" PRIMARY KEY AUTOINCREMENT,
    "id_TipoCartao" INT NOT NULL,
    "PIN" VARCHAR(20) NULL,
    "dsc_Numero" VARCHAR(20) NULL,
    "dsc_Interno" VARCHAR(20) NULL,
    "dt_Validade" VARCHAR(20) NULL,
    "ind_Ativo" SMALLINT NULL,
    CONSTRAINT "FK_TB_CARTAO_TB_PESSOA_PIN" FOREIGN KEY ("PIN") REFERENCES "TB_PESSOA" ("PIN"),
    CONSTRAINT "FK_TB_CARTAO_TB_TIPOCARTAO_id_TipoCartao" FOREIGN KEY ("id_TipoCartao") REFERENCES "TB_TIPOCARTAO" ("id_TipoCartao") ON DELETE CASCADE
);

CREATE TABLE "TB_FOTO" (
    "id_Foto" INTEGER NOT NULL CONSTRAINT "id_Foto" PRIMARY KEY AUTOINCREMENT,
    "PIN" VARCHAR(20) NOT NULL,
    "dsc_NomeFoto" VARCHAR(255) NULL,
    "dsc_PathFoto" VARCHAR(255) NULL,
    "dsc_HashFoto" BLOB NULL,
    "dsc_Sequencia" SMALLINT NOT NULL,
    "dt_cadastro" VARCHAR(20) NULL,
    CONSTRAINT "FK_TB_FOTO_TB_PESSOA_PIN" FOREIGN KEY ("PIN") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE
);

CREATE TABLE "TB_PESSOAACESSO" (
    "id_PessoaAcesso" INTEGER NOT NULL CONSTRAINT "id_PessoaAcesso" PRIMARY KEY AUTOINCREMENT,
    "id_Acesso" INT NOT NULL,
    "PIN" VARCHAR(20) NOT NULL,
    CONSTRAINT "FK_TB_PESSOAACESSO_TB_ACESSO_id_Acesso" FOREIGN KEY ("id_Acesso") REFERENCES "TB_ACESSO" ("id_Acesso") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_PESSOAACESSO_TB_PESSOA_PIN" FOREIGN KEY ("PIN") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE
);

CREATE TABLE "TB_PESSOACAMPOCONFIG" (
    "id_PessoaCampoConfig" INTEGER NOT NULL CONSTRAINT "id_PessoaCampoConfig" PRIMARY KEY AUTOINCREMENT,
    "id_Configuracao" INT NOT NULL,
    "PIN" VARCHAR(20) NOT NULL,
    "dsc_Campo" VARCHAR(2000) NULL,
    CONSTRAINT "FK_TB_PESSOACAMPOCONFIG_TB_CONFIGURACAO_id_Configuracao" FOREIGN KEY ("id_Configuracao") REFERENCES "TB_CONFIGURACAO" ("id_Configuracao") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_PESSOACAMPOCONFIG_TB_PESSOA_PIN" FOREIGN KEY ("PIN") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE
);

CREATE TABLE "TB_PESSOADOCUMENTO" (
    "id_PessoaDocumento" INTEGER NOT NULL CONSTRAINT "id_PessoaDocumento" PRIMARY KEY AUTOINCREMENT,
    "id_DocumentoConfig" INT NOT NULL,
    "PIN" VARCHAR(20) NOT NULL,
    "dsc_NumDocumento" VARCHAR(100) NULL,
    "dt_Validade" VARCHAR(20) NULL,
    CONSTRAINT "FK_TB_PESSOADOCUMENTO_TB_DOCUMENTOCONFIG_id_DocumentoConfig" FOREIGN KEY ("id_DocumentoConfig") REFERENCES "TB_DOCUMENTOCONFIG" ("id_DocumentoConfig") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_PESSOADOCUMENTO_TB_PESSOA_PIN" FOREIGN KEY ("PIN") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE
);

CREATE TABLE "TB_PESSOAVEICULO" (
    "id_PessoaVeiculo" INTEGER NOT NULL CONSTRAINT "id_PessoaVeiculo" PRIMARY KEY AUTOINCREMENT,
    "id_Veiculo" INT NOT NULL,
    "PIN" VARCHAR(20) NOT NULL,
    CONSTRAINT "FK_TB_PESSOAVEICULO_TB_PESSOA_PIN" FOREIGN KEY ("PIN") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_PESSOAVEICULO_TB_VEICULO_id_Veiculo" FOREIGN KEY ("id_Veiculo") REFERENCES "TB_VEICULO" ("id_Veiculo") ON DELETE CASCADE
);

CREATE TABLE "TB_VISITANTEVISITADO" (
    "id_VisitanteVisitado" INTEGER NOT NULL CONSTRAINT "id_VisitanteVisitado" PRIMARY KEY AUTOINCREMENT,
    "dsc_PINVisitante" VARCHAR(20) NOT NULL,
    "dsc_PINVisitado" VARCHAR(20) NOT NULL,
    CONSTRAINT "FK_TB_VISITANTEVISITADO_TB_PESSOA_dsc_PINVisitado" FOREIGN KEY ("dsc_PINVisitado") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_VISITANTEVISITADO_TB_PESSOA_dsc_PINVisitante" FOREIGN KEY ("dsc_PINVisitante") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE
);

CREATE TABLE "TB_AREAEQUIPAMENTOFACIAL" (
    "id_AreaEquipamentoFacial" INTEGER NOT NULL CONSTRAINT "id_AreaEquipamentoFacial" PRIMARY KEY AUTOINCREMENT,
    "id_Area" INT NOT NULL,
    "id_Facial" INT NOT NULL,
    CONSTRAINT "FK_TB_AREAEQUIPAMENTOFACIAL_TB_AREA_id_Area" FOREIGN KEY ("id_Area") REFERENCES "TB_AREA" ("id_Area") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_AREAEQUIPAMENTOFACIAL_TB_EQUIPAMENTOFACIAL_id_Facial" FOREIGN KEY ("id_Facial") REFERENCES "TB_EQUIPAMENTOFACIAL" ("id_Facial") ON DELETE CASCADE
);

CREATE TABLE "TB_EQUIPAMENTOFACIALACESSO" (
    "id_EquipamentoFacialAcesso" INTEGER NOT NULL CONSTRAINT "id_EquipamentoFacialAcesso" PRIMARY KEY AUTOINCREMENT,
    "id_Acesso" INT NOT NULL,
    "id_Facial" INT NOT NULL,
    CONSTRAINT "FK_TB_EQUIPAMENTOFACIALACESSO_TB_ACESSO_id_Acesso" FOREIGN KEY ("id_Acesso") REFERENCES "TB_ACESSO" ("id_Acesso") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_EQUIPAMENTOFACIALACESSO_TB_EQUIPAMENTOFACIAL_id_Facial" FOREIGN KEY ("id_Facial") REFERENCES "TB_EQUIPAMENTOFACIAL" ("id_Facial") ON DELETE CASCADE
);

CREATE TABLE "TB_PENDENCIASFACIAL" (
    "id_Pendencia" INTEGER NOT NULL CONSTRAINT "id_Pendencia" PRIMARY KEY AUTOINCREMENT,
    "id_Facial" INT NOT NULL,
    "PIN" NVARCHAR(20) NOT NULL,
    "dsc_PessoaNome" NVARCHAR(50) NOT NULL,
    "dsc_CartaoNumInterno" NVARCHAR(20) NOT NULL,
    "dsc_operacao" NVARCHAR(6) NOT NULL,
    -- No foreign key on PIN: a send is queued at once (its own context) for a person the request
    -- has not saved yet (created while the terminal is off) or has just deleted.
    CONSTRAINT "FK_TB_PENDENCIASFACIAL_TB_EQUIPAMENTOFACIAL_id_Facial" FOREIGN KEY ("id_Facial") REFERENCES "TB_EQUIPAMENTOFACIAL" ("id_Facial") ON DELETE CASCADE
);

CREATE TABLE "TB_LOGACESSO" (
    "id_LogAcesso" INTEGER NOT NULL CONSTRAINT "id_LogAcesso" PRIMARY KEY AUTOINCREMENT,
    "PIN" VARCHAR(20) NOT NULL,
    "id_Cartao" INT NOT NULL,
    "id_Area" INT NOT NULL,
    "dt_Acesso" VARCHAR(8) NULL,
    "hr_Acesso" VARCHAR(4) NULL,
    "id_Mensagem" INT NOT NULL,
    "id_Facial" INT NOT NULL,
    CONSTRAINT "FK_TB_LOGACESSO_TB_AREA_id_Area" FOREIGN KEY ("id_Area") REFERENCES "TB_AREA" ("id_Area") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_LOGACESSO_TB_CARTAO_id_Cartao" FOREIGN KEY ("id_Cartao") REFERENCES "TB_CARTAO" ("id_Cartao") ON DELETE CASCADE,
    -- No foreign key on id_Facial: the Manager Hardwareless logs its ControlID passages with id_Facial 0.
    CONSTRAINT "FK_TB_LOGACESSO_TB_MENSAGEM_id_Mensagem" FOREIGN KEY ("id_Mensagem") REFERENCES "TB_MENSAGEM" ("id_Mensagem") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_LOGACESSO_TB_PESSOA_PIN" FOREIGN KEY ("PIN") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE
);

CREATE TABLE "TB_LOGCARTAO" (
    "id_LogCartao" INTEGER NOT NULL CONSTRAINT "id_LogCartao" PRIMARY KEY AUTOINCREMENT,
    "id_Cartao" INT NOT NULL,
    "PIN" VARCHAR(20) NOT NULL,
    "PINVisitado" VARCHAR(20) NOT NULL,
    "ind_Tipo" SMALLINT NULL,
    "dt_Inicial" VARCHAR(8) NULL,
    "hr_Inicial" VARCHAR(4) NULL,
    "dt_Final" VARCHAR(8) NULL,
    "hr_Final" VARCHAR(4) NULL,
    CONSTRAINT "FK_TB_LOGCARTAO_TB_CARTAO_id_Cartao" FOREIGN KEY ("id_Cartao") REFERENCES "TB_CARTAO" ("id_Cartao") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_LOGCARTAO_TB_PESSOA_PIN" FOREIGN KEY ("PIN") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE,
    CONSTRAINT "FK_TB_LOGCARTAO_TB_PESSOA_PINVisitado" FOREIGN KEY ("PINVisitado") REFERENCES "TB_PESSOA" ("PIN") ON DELETE CASCADE
);

CREATE INDEX "IX_TB_AREAEQUIPAMENTOFACIAL_id_Area" ON "TB_AREAEQUIPAMENTOFACIAL" ("id_Area");

CREATE UNIQUE INDEX "IX_TB_AREAEQUIPAMENTOFACIAL_id_Facial" ON "TB_AREAEQUIPAMENTOFACIAL" ("id_Facial");

CREATE INDEX "IX_TB_AREAPESSOA_id_Area" ON "TB_AREAPESSOA" ("id_Area");

CREATE INDEX "IX_TB_AREAPESSOA_PIN" ON "TB_AREAPESSOA" ("PIN");

CREATE INDEX "IX_TB_CARTAO_id_TipoCartao" ON "TB_CARTAO" ("id_TipoCartao");

CREATE INDEX "IX_TB_CARTAO_PIN" ON "TB_CARTAO" ("PIN");

CREATE INDEX "IX_TB_CATEGORIAOPERADOR_id_Categoria" ON "TB_CATEGORIAOPERADOR" ("id_Categoria");

CREATE INDEX "IX_TB_CATEGORIAOPERADOR_id_Operador" ON "TB_CATEGORIAOPERADOR" ("id_Operador");

CREATE INDEX "IX_TB_CONFIGURACAOCATEGORIAACESSOS_id_Acesso" ON "TB_CONFIGURACAOCATEGORIAACESSOS" ("id_Acesso");

CREATE INDEX "IX_TB_CONFIGURACAOCATEGORIAACESSOS_id_ConfiguracaoCategoria" ON "TB_CONFIGURACAOCATEGORIAACESSOS" ("id_ConfiguracaoCategoria");

CREATE INDEX "IX_TB_CONFIGURACAOCATEGORIAAREAS_id_Area" ON "TB_CONFIGURACAOCATEGORIAAREAS" ("id_Area");

CREATE INDEX "IX_TB_CONFIGURACAOCATEGORIAAREAS_id_ConfiguracaoCategoria" ON "TB_CONFIGURACAOCATEGORIAAREAS" ("id_ConfiguracaoCategoria");

CREATE INDEX "IX_TB_EQUIPAMENTOFACIAL_id_TipoFacial" ON "TB_EQUIPAMENTOFACIAL" ("id_TipoFacial");

CREATE INDEX "IX_TB_EQUIPAMENTOFACIALACESSO_id_Acesso" ON "TB_EQUIPAMENTOFACIALACESSO" ("id_Acesso");

CREATE INDEX "IX_TB_EQUIPAMENTOFACIALACESSO_id_Facial" ON "TB_EQUIPAMENTOFACIALACESSO" ("id_Facial");

CREATE INDEX "IX_TB_FOTO_PIN" ON "TB_FOTO" ("PIN");

CREATE INDEX "IX_TB_FUNCAOOPERADOR_id_Funcao" ON "TB_FUNCAOOPERADOR" ("id_Funcao");

CREATE INDEX "IX_TB_FUNCAOOPERADOR_id_Operador" ON "TB_FUNCAOOPERADOR" ("id_Operador");

CREATE INDEX "IX_TB_LOGACESSO_id_Area" ON "TB_LOGACESSO" ("id_Area");

CREATE INDEX "IX_TB_LOGACESSO_id_Cartao" ON "TB_LOGACESSO" ("id_Cartao");

CREATE INDEX "IX_TB_LOGACESSO_id_Facial" ON "TB_LOGACESSO" ("id_Facial");

CREATE INDEX "IX_TB_LOGACESSO_id_Mensagem" ON "TB_LOGACESSO" ("id_Mensagem");

CREATE INDEX "IX_TB_LOGACESSO_PIN" ON "TB_LOGACESSO" ("PIN");

CREATE INDEX "IX_TB_LOGCARTAO_id_Cartao" ON "TB_LOGCARTAO" ("id_Cartao");

CREATE INDEX "IX_TB_LOGCARTAO_PIN" ON "TB_LOGCARTAO" ("PIN");

CREATE INDEX "IX_TB_LOGCARTAO_PINVisitado" ON "TB_LOGCARTAO" ("PINVisitado");

CREATE INDEX "IX_TB_LOGOPERACAO_id_Funcao" ON "TB_LOGOPERACAO" ("id_Funcao");

CREATE INDEX "IX_TB_LOGOPERACAO_id_Operador" ON "TB_LOGOPERACAO" ("id_Operador");

CREATE INDEX "IX_TB_PENDENCIASFACIAL_id_Facial" ON "TB_PENDENCIASFACIAL" ("id_Facial");

CREATE INDEX "IX_TB_PENDENCIASFACIAL_PIN" ON "TB_PENDENCIASFACIAL" ("PIN");

CREATE INDEX "IX_TB_PESSOA_id_Categoria" ON "TB_PESSOA" ("id_Categoria");

CREATE INDEX "IX_TB_PESSOA_id_Departamento" ON "TB_PESSOA" ("id_Departamento");

CREATE INDEX "IX_TB_PESSOA_id_Empresa" ON "TB_PESSOA" ("id_Empresa");

CREATE INDEX "IX_TB_PESSOAACESSO_id_Acesso" ON "TB_PESSOAACESSO" ("id_Acesso");

CREATE INDEX "IX_TB_PESSOAACESSO_PIN" ON "TB_PESSOAACESSO" ("PIN");

CREATE INDEX "IX_TB_PESSOACAMPOCONFIG_id_Configuracao" ON "TB_PESSOACAMPOCONFIG" ("id_Configuracao");

CREATE INDEX "IX_TB_PESSOACAMPOCONFIG_PIN" ON "TB_PESSOACAMPOCONFIG" ("PIN");

CREATE INDEX "IX_TB_PESSOADOCUMENTO_id_DocumentoConfig" ON "TB_PESSOADOCUMENTO" ("id_DocumentoConfig");

CREATE INDEX "IX_TB_PESSOADOCUMENTO_PIN" ON "TB_PESSOADOCUMENTO" ("PIN");

CREATE INDEX "IX_TB_PESSOAVEICULO_id_Veiculo" ON "TB_PESSOAVEICULO" ("id_Veiculo");

CREATE INDEX "IX_TB_PESSOAVEICULO_PIN" ON "TB_PESSOAVEICULO" ("PIN");

CREATE INDEX "IX_TB_VISITANTEVISITADO_dsc_PINVisitado" ON "TB_VISITANTEVISITADO" ("dsc_PINVisitado");

CREATE INDEX "IX_TB_VISITANTEVISITADO_dsc_PINVisitante" ON "TB_VISITANTEVISITADO" ("dsc_PINVisitante");

-- Rows a first start needs.

-- TB_FUNCAO: one row per FuncoesEnum value; id_Funcao is the enum value and dsc_CodigoFuncional
-- the member name (permission checks and operation logs use these ids).
INSERT INTO "TB_FUNCAO" ("id_Funcao", "dsc_CodigoFuncional", "dsc_Funcao", "ind_Ativo") VALUES
(1, 'AdminFunc', 'Administração', 1),
(2, 'TerminalFunc', 'Terminais', 1),
(3, 'AreaFunc', 'Áreas', 1),
(4, 'CartaoFunc', 'Cartões', 1),
(5, 'CategoriaFunc', 'Categorias', 1),
(6, 'DepartamentoFunc', 'Departamentos', 1),
(7, 'EmpresaFunc', 'Empresas', 1),
(8, 'FeriadoFunc', 'Feriados', 1),
(9, 'OperadoresFunc', 'Operadores', 1),
(10, 'PessoaFunc', 'Pessoas', 1),
(11, 'VisitantesFunc', 'Visitantes', 1),
(12, 'FacialFunc', 'Equipamentos faciais', 1),
(13, 'AcessoFunc', 'Acessos', 1),
(14, 'VeiculoFunc', 'Veículos', 1),
(15, 'RelatorioFunc', 'Relatórios', 1),
(16, 'DashboardFunc', 'Dashboard', 1),
(17, 'BloqueioFunc', 'Bloqueios', 1),
(18, 'Acessos', 'Horários de acesso', 1),
(19, 'AcessosSistema', 'Acessos do sistema', 1),
(20, 'Admin', 'Administrador', 1),
(21, 'AlterarPessoa', 'Alterar pessoa', 1),
(22, 'AlterarVisitante', 'Alterar visitante', 1),
(23, 'AREAS', 'Áreas - manutenção', 1),
(24, 'Areas', 'Áreas - cadastro', 1),
(25, 'CAMPO_CUSTOMIZAVEL', 'Campos customizáveis', 1),
(26, 'CadastroManual', 'Cadastro manual', 1),
(27, 'Cartao', 'Cartão', 1),
(28, 'Cartoes', 'Cartões - cadastro', 1),
(29, 'Categorias', 'Categorias - cadastro', 1),
(30, 'ConfiguracaoCategoria', 'Configuração de categoria', 1),
(31, 'ControlarAcessos', 'Controlar acessos', 1),
(32, 'Dashboard', 'Dashboard - painel', 1),
(33, 'Departamentos', 'Departamentos - cadastro', 1),
(34, 'Empresas', 'Empresas - cadastro', 1),
(35, 'EquipamentosFaciaisAtualizar', 'Atualizar equipamentos faciais', 1),
(36, 'FUNCAO_15_Dashboard', 'Dashboard - quantidade de acessos', 1),
(37, 'Facial', 'Equipamento facial', 1),
(38, 'FacialControlador', 'Controlador facial', 1),
(39, 'Facial_Alterar', 'Alterar equipamento facial', 1),
(40, 'Facial_Consultar', 'Consultar equipamento facial', 1),
(41, 'Feriados', 'Feriados - cadastro', 1),
(42, 'Feriados_Alterar', 'Alterar feriados', 1),
(43, 'Funcoes', 'Funções', 1),
(44, 'GERENCIAR_OPERADOR', 'Gerenciar operador', 1),
(45, 'MANTER_EQUIPAMENTO_FACIAL', 'Manter equipamento facial', 1),
(46, 'Manutencao', 'Manutenção', 1),
(47, 'Monitor_ConsultarBloqueio', 'Monitor - consultar bloqueio', 1),
(48, 'Monitor_FacialCadastro', 'Monitor - cadastro facial', 1),
(49, 'OPERADORES', 'Operadores - acesso ao sistema', 1),
(50, 'OPERADOR_LOGOUT', 'Saída de operador', 1),
(51, 'Operadores', 'Operadores - cadastro', 1),
(52, 'PESSOAS', 'Pessoas - consulta', 1),
(53, 'PESSOAS_VISITANTES', 'Pessoas e visitantes', 1),
(54, 'Pessoas', 'Pessoas - cadastro', 1),
(55, 'PessoasDeletar', 'Excluir pessoas', 1),
(56, 'Registrar_Pessoa', 'Registrar pessoa', 1),
(57, 'Relatorios', 'Relatórios - consulta', 1),
(58, 'Settings', 'Configurações do sistema', 1),
(59, 'VISITANTES', 'Visitantes - consulta', 1),
(60, 'Veiculos', 'Veículos - cadastro', 1),
(61, 'VirtualNumpad', 'Teclado numérico virtual', 1);

-- TB_MENSAGEM: access-log reasons, id_Mensagem = MensagensEnum value (0..22, by position).
INSERT INTO "TB_MENSAGEM" ("id_Mensagem", "dsc_Mensagem", "dsc_MensagemDisplay") VALUES
(0, 'Acesso solicitado.', 'Acesso solicitado.'),
(1, 'Acesso autorizado.', 'Acesso autorizado.'),
(2, 'Acesso realizado.', 'Acesso realizado.'),
(3, 'Acesso negado.', 'Acesso negado.'),
(4, 'Cartão desconhecido.', 'Cartão desconhecido.'),
(5, 'Cartão expirado.', 'Cartão expirado.'),
(6, 'Cartão desabilitado.', 'Cartão desabilitado.'),
(7, 'Pessoa Desabilitada.', 'Pessoa Desabilitada.'),
(8, 'Pessoa em férias.', 'Pessoa em férias.'),
(9, 'Reentrada negada.', 'Reentrada negada.'),
(10, 'Horário de saída ilegal.', 'Horário de saída ilegal.'),
(11, 'Horário de entrada ilegal.', 'Horário de entrada ilegal.'),
(12, 'Cartão não aceito.', 'Cartão não aceito.'),
(13, 'Saída negada.', 'Saída negada.'),
(14, 'Entrada Negada.', 'Entrada Negada.'),
(15, 'Cartão em uso.', 'Cartão em uso.'),
(16, 'Desistência de acesso.', 'Desistência de acesso.'),
(17, 'Ticket inválido.', 'Ticket inválido.'),
(18, 'Visita finalizada.', 'Visita finalizada.'),
(19, 'Visita bloqueada.', 'Visita bloqueada.'),
(20, 'Horário de entrada inválido.', 'Horário de entrada inválido.'),
(21, 'Nenhum cartão associado.', 'Nenhum cartão associado.'),
(22, 'Liberação por botoeira.', 'Liberação por botoeira.');

-- TB_TIPOCARTAO: TipoCartaoEnum (also TB_CARTAO's discriminator, 1..4).
INSERT INTO "TB_TIPOCARTAO" ("id_TipoCartao", "dsc_TipoCartao", "ind_Ativo") VALUES
(1, 'Permanente', 1),
(2, 'Provisório', 1),
(3, 'Visitante', 1),
(4, 'Veículo', 1);

-- TB_TIPOEQUIPAMENTOFACIAL: the four types TB_EQUIPAMENTOFACIAL's discriminator maps to a class
-- (EquipamentoFacialConfigurations); the validators refuse any other type, UniwellDahua (5) too.
INSERT INTO "TB_TIPOEQUIPAMENTOFACIAL" ("id_TipoFacial", "dsc_Nome") VALUES
(1, 'JVT'),
(2, 'HikVision'),
(3, 'Dahua'),
(4, 'Intelbras');

-- TB_OPERADOR: 1 = admin (password "admin", stored as CriptografiaService.Criptografar writes
-- it), active and not asked to change it; 3 = tConnect, the operator device events act as
-- (EventosController sets it in the session), inactive so nobody logs in with it.
INSERT INTO "TB_OPERADOR" ("id_Operador", "dsc_Nome", "dsc_Descricao", "dsc_Senha", "ind_Ativo", "ind_Coacao", "ind_TrocarSenha", "ind_FuncaoAutomatica") VALUES
(1, 'admin', 'Administrador', '9990299799996729957999449', 1, 0, 0, 0),
(3, 'tConnect', 'Eventos dos equipamentos', '9988399865996669955999449993939930699071', 0, 0, 0, 0);

-- TB_FUNCAOOPERADOR: the administrator holds every function with every right.
INSERT INTO "TB_FUNCAOOPERADOR" ("id_Funcao", "id_Operador", "ind_Ler", "ind_Alterar", "ind_Incluir", "ind_Deletar")
SELECT "id_Funcao", 1, 1, 1, 1, 1 FROM "TB_FUNCAO" ORDER BY "id_Funcao";

-- Hardwareless (002_HardwarelessInfra)
-- Tables of the Manager Hardwareless API (002's EF model, ApplicationDbContext). With
-- ControlIdApi:Sistema = TCONNECT its raw SQL reads the T-Connect tables above (tb_Pessoa,
-- tb_Cartao, tb_Area, tb_AreaPessoa, tb_PessoaAcesso, tb_Acesso, tb_Foto, ...); SQLite table
-- names are case-insensitive, so tb_Pessoa finds TB_PESSOA.

CREATE TABLE "Hardwareless" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_Hardwareless" PRIMARY KEY AUTOINCREMENT,
    "Descricao" TEXT NOT NULL,
    "Habilitado" INTEGER NOT NULL DEFAULT 1,
    "Ip" TEXT NOT NULL DEFAULT '192.168.1.100',
    "Usuario" TEXT NOT NULL DEFAULT 'admin',
    "Senha" TEXT NOT NULL DEFAULT 'admin',
    "Face" INTEGER NOT NULL DEFAULT 1,
    "Proximidade" INTEGER NOT NULL DEFAULT 1,
    "QrCode" INTEGER NOT NULL DEFAULT 1,
    "IdModelo" INTEGER NOT NULL DEFAULT 1,
    "SecBox" INTEGER NOT NULL DEFAULT 1,
    "TempoRele" INTEGER NOT NULL DEFAULT 5000,
    "IpServer" TEXT NOT NULL DEFAULT '192.168.1.10',
    "PortaServer" INTEGER NOT NULL DEFAULT 16500,
    "EmpNumero" TEXT NOT NULL,
    "Template" INTEGER NOT NULL DEFAULT 0
);

CREATE UNIQUE INDEX "IX_Hardwareless_Ip" ON "Hardwareless" ("Ip");

CREATE TABLE "HardwarelessLicenciamento" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_HardwarelessLicenciamento" PRIMARY KEY AUTOINCREMENT,
    "NumeroLicenca" TEXT NOT NULL,
    "ConteudoArquivo" TEXT NOT NULL
);

CREATE TABLE "HardwarelessLinkPinIdFacialControlId" (
    "PIN" TEXT NOT NULL CONSTRAINT "PK_HardwarelessLinkPinIdFacialControlId" PRIMARY KEY,
    "IdFacialControlId" INTEGER NOT NULL,
    "EquipamentoId" INTEGER NULL,
    "DataCriacao" TEXT NOT NULL,
    "DataAtualizacao" TEXT NULL
);

CREATE TABLE "HardwarelessLinkPortalAmbiente" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_HardwarelessLinkPortalAmbiente" PRIMARY KEY AUTOINCREMENT,
    "IdHardwareless" INTEGER NOT NULL,
    "PortalId" INTEGER NOT NULL,
    "AmbNumero" INTEGER NOT NULL,
    "PassagemAuto" INTEGER NOT NULL,
    "BaixaVisitante" INTEGER NOT NULL,
    "BaixaProvisorio" INTEGER NOT NULL
);
